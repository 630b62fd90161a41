/*
 * Lists where an order came from, with explicit values starting at one.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
	[DataContract]
	public enum OrderOrigin
	{
		[EnumMember]
		Ecommerce = 1,
		[EnumMember]
		Portal = 2,
		[EnumMember]
		CRM = 3,
		[EnumMember]
		AutoRenewal = 4,
	}
}
