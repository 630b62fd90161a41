/*
 * Contract status; Active is zero, so an unset value reads as Active.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
	[DataContract]
	public enum eContractStatus
	{
		[EnumMember]
		Active = 0,
		[EnumMember]
		Inactive = 1
	}
}
