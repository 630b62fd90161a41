/*
 * Groups payment methods into three families. BankSlip is 0, so it is the default value.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum ePaymentTypeGroup
    {
        [EnumMember]
        BankSlip = 0,
        [EnumMember]
        CreditCard = 1,
        [EnumMember]
        CreditCardSAAS = 2
    }
}
