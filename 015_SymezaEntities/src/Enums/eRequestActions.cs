/*
 * Actions a request can perform, coded 1 to 4. A default of 0 matches no member.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eRequestActions
    {
        [EnumMember]
        Include = 1,
        [EnumMember]
        Remove = 2,
        [EnumMember]
        Update = 3,
        [EnumMember]
        Inactivate = 4
    }
}
