/*
 * Enumerates payment methods as a data contract serialized by member name. Codes are sparse: 2, 8
 * to 11, 13 and 15 to 17 are unassigned. An integer with one of those values casts without error,
 * but Enum.IsDefined returns false and the value has no member to serialize as.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum ePaymentType
    {
        [EnumMember]
        BankSlip = 1,
        [EnumMember]
        PagSeguroTransfer = 3,
        [EnumMember]
        PagSeguroCard = 4,
        [EnumMember]
        BNDES = 5,
        [EnumMember]
        PayPal = 6,
        [EnumMember]
        ItauOnlineTransfer = 7,
        [EnumMember]
        BBOnlineTransfer = 12,
        [EnumMember]
        CreditCardWithoutInterest = 14,
        [EnumMember]
        B2CCreditCard = 18,
        [EnumMember]
        B2BCreditCard = 19,
        [EnumMember]
        BankSlipAutomaticRenewal = 20,
        [EnumMember]
        CreditCardAutomaticRenewal = 21,
        [EnumMember]
        Cash = 22,
        [EnumMember]
        Deposit = 23,
        [EnumMember]
        BankSlipWithoutInterest = 24,
        [EnumMember]
        InternationalCreditCard = 25
    }
}
