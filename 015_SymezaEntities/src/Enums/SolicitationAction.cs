/*
 * Actions that can be taken on a solicitation, numbered from one to seven; a default zero value
 * matches no named member.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum SolicitationAction
    {
        [EnumMember]
        Answer = 1,

        [EnumMember]
        Close = 2,

        [EnumMember]
        Reopen = 3,

        [EnumMember]
        Forward = 4,

        [EnumMember]
        NewInteraction = 5,

        [EnumMember]
        Pending = 6,

        [EnumMember]
        Resolved = 7
    }
}
