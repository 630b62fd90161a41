/*
 * Purposes an e-mail address can be registered for, numbered one to five; zero matches no purpose,
 * so an unset value names none of them.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eEmailType
    {
        [EnumMember]
        EmailForNotifyIntentionsBuy = 1,
        [EnumMember]
        EmailForSubscriptionRenewal = 2,
        [EnumMember]
        EmailForNewsletter = 3,
        [EnumMember]
        EmailForBilling = 4,
        [EnumMember]
        EmailForWarningBuy = 5,
    }
}
