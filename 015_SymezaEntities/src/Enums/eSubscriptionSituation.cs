/*
 * Subscription states are coded 1 to 3 and serialized by member name. An unset 0 matches none of
 * them.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eSubscriptionSituation
    {
        [EnumMember]
        Active = 1,
        [EnumMember]
        Inactive = 2,
        [EnumMember]
        Cancelled = 3
    }
}
