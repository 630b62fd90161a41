/*
 * States of a solicitation interaction, numbered one to seven; closing is split into two members
 * by the closing party, and zero names no member.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum SolicitationInteractionStatus
    {
        [EnumMember]
        Open = 1,

        [EnumMember]
        Answered = 2,

        [EnumMember]
        ClosedSymeza = 3,

        [EnumMember]
        ClosedApplicant = 4,

        [EnumMember]
        Reopen = 5,

        [EnumMember]
        Forward = 6,

        [EnumMember]
        Pending = 7
    }
}
