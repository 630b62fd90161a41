/*
 * Lists the purposes an order can serve. Values start at 1, so a default of 0 matches no member
 * and has no EnumMember to serialize as.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eOrderObjective
    {
        [EnumMember]
        Sale = 1,
        [EnumMember]
        Lending = 2,
        [EnumMember]
        Donation = 3,
        [EnumMember]
        PreSale = 4,
        [EnumMember]
        InternalUse = 5
    }
}
