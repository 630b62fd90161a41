/*
 * Reasons an account was deactivated; implicit values make None zero and the default.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eAccountDeactivationType
    {
		[EnumMember]
        None,
		
		[EnumMember]
        User,

		[EnumMember]
        ReceitaFederal
    }
}
