using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    /// <summary>
    /// Success is 0, so a log entry whose type is never assigned reads as Success.
    /// </summary>
    [DataContract]
    public enum eRenewalLogType
    {
        [EnumMember]
        Success = 0,
        [EnumMember]
        IntegrationError = 1,
        [EnumMember]
        WaitingPaymentResponse = 2,
        [EnumMember]
        CreditCardTransactionError = 3,
        [EnumMember]
        ToDo = 4,
        [EnumMember]
        OrderSucessCreated = 5,
        [EnumMember]
        NoOrder = 6,
        [EnumMember]
        Exported = 7
    }
}
