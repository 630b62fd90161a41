/*
 * Two solicitation kinds, coded 1 and 2. The default 0 is not a member.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eSolicitationType
    {
        [EnumMember]
        Support = 1,
        [EnumMember]
        Catalog = 2
    }
}
