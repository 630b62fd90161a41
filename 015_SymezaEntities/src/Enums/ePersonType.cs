/*
 * Distinguishes natural from legal persons. NaturalPerson is 0 and therefore the default.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    public enum ePersonType
    {
        [EnumMember]
        NaturalPerson = 0,
        [EnumMember]
        LegalPerson = 1
    }
}
