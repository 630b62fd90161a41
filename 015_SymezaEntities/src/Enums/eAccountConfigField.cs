/*
 * Account configuration field names, implicitly numbered from zero, with no DataContract on the
 * enum.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    public enum eAccountConfigField
    {
		[EnumMember]
        PaymentType,

		[EnumMember]
        CreditCardID,

		[EnumMember]
        ExpirationDay
    }
}
