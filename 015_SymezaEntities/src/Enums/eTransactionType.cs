/*
 * Transaction kinds are coded 1 to 12 without gaps and serialized by member name as a data
 * contract. Several come in opposing pairs, such as Block and Unlock or SuspendedPayment and
 * UndoSuspendedPayment, linked only by their names.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eTransactionType
    {
        [EnumMember]
        Activation = 1,
        [EnumMember]
        Deactivation = 2,
        [EnumMember]
        Reactivation = 3,
        [EnumMember]
        ActivationWithoutCreatingContract = 4,
        [EnumMember]
        ActivationWithCreationOfNewContract = 5,
        [EnumMember]
        Verification = 6,
        [EnumMember]
        ExchangeForNewProductCode = 7,
        [EnumMember]
        Terminate = 8,
        [EnumMember]
        Block = 9,
        [EnumMember]
        Unlock = 10,
        [EnumMember]
        SuspendedPayment = 11,
        [EnumMember]
        UndoSuspendedPayment = 12,
    }
}
