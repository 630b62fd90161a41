/*
 * Supported currencies, numbered from one; zero matches neither member.
 */
#region Using Directives

using System.Runtime.Serialization;

#endregion Using Directives

namespace Symeza.Entities.Enums
{
	[DataContract]
	public enum eCurrency
	{
		[EnumMember]
		Real = 1,
		[EnumMember]
		Dollar = 2
	}
}
