using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    /// <summary>
    /// Codes skip 2, 8 to 11, 13 and 15 to 17, so give new types unused numbers rather than
    /// renumbering.
    /// </summary>
    [DataContract]
    public enum ePaymentType
    {
        BankSlip = 1,
        PagSeguroTransfer = 3,
        PagSeguroCard = 4,
        BNDES = 5,
        PayPal = 6,
        ItauOnlineTransfer = 7,
        BBOnlineTransfer = 12,
        CreditCardWithoutInterest = 14,
        B2CCreditCard = 18,
        B2BCreditCard = 19,
        BankSlipAutomaticRenewal = 20,
        CreditCardAutomaticRenewal = 21,
        Cash = 22,
        Deposit = 23,
        BankSlipWithoutInterest = 24,
        InternationalCreditCard = 25
    }
}
