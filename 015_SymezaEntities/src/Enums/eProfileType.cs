/*
 * Profile kinds used as a filter. All is 2, while the default value 0 means External.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eProfileType
    {
        [EnumMember]
        External = 0,
        [EnumMember]
        Internal = 1,
        [EnumMember]
        All = 2
    }
}
