/*
 * License states numbered one to five; Undefined is an explicit member, distinct from the zero an
 * unset field holds.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eLicenseSituation
    {
        [EnumMember]
        Active = 1,

        [EnumMember]
        Inactive = 2,

        [EnumMember]
        FreeForActivate = 3,

        [EnumMember]
        RequiresAttention = 4,

        [EnumMember]
        Undefined = 5
    }
}
