/*
 * Address roles, numbered zero to two; an unset value reads as Shipping.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
	[DataContract]
	public enum eAddressType
	{
		[EnumMember]
		Shipping = 0,
		[EnumMember]
		Billing = 1,
		[EnumMember]
		Principal = 2
	}
}
