using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    /// <summary>
    /// The detail that License.Situation pairs with an eLicenseSituation.
    /// </summary>
    [DataContract]
    public enum eLicenseDetail
    {
        [EnumMember]
        Undefined,
        [EnumMember]
        ActiveLicense,
        [EnumMember]
        LicensePendingAndContractCancelled,
        [EnumMember]
        FreeForActivateInAnyComputer,
        [EnumMember]
        PendingIsNecessaryContactZentato,
        [EnumMember]
        CancelledSubscription,
        [EnumMember]
        ActiveLicenseAndSubscriptionExpired,
        [EnumMember]
        SubscriptionPendingRenewalRequired,
        [EnumMember]
        SuspendedPayment,
        [EnumMember]
        SuspendedByFactory
    }
}
