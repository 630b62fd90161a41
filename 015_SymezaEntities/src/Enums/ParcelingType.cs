/*
 * Parceling choices; None is zero, so it is the default value.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
	[DataContract]
	public enum ParcelingType
	{
		[EnumMember]
		None = 0,

		[EnumMember]
		WithIncoming = 1,

		[EnumMember]
		WithoutIncoming = 2,
	}
}
