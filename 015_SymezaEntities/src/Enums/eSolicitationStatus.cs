/*
 * Solicitation states form a data contract serialized by member name. Open starts at 1, so an
 * unset value of 0 matches no member.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eSolicitationStatus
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
        New = 5,
        [EnumMember]
        Reopen = 6,
        [EnumMember]
        Pending = 7,
        [EnumMember]
        Resolved = 7
    }
}
