/*
 * Kinds of information item, numbered one to eleven, covering product, activation and deactivation
 * codes, registration and period details, contact, e-mail and phone data, observations, the method
 * used and the activation mode; zero, the value of an unset field, matches none of them.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eInformationType
    {
        [EnumMember]
        ProductCode = 1,

        [EnumMember]
        ActivationCode = 2,

        [EnumMember]
        DeactivationCode = 3,

        [EnumMember]
        RegisteredFor = 4,

        [EnumMember]
        Period = 5,

        [EnumMember]
        Contact = 6,

        [EnumMember]
        Email = 7,

        [EnumMember]
        Phone = 8,

        [EnumMember]
        Observation = 9,

        [EnumMember]
        MethodUsed = 10,

        [EnumMember]
        ActivationMode = 11
    }
}
