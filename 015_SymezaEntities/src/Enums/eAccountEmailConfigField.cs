/*
 * Names the account e-mail configuration fields, implicitly numbered from zero.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    public enum eAccountEmailConfigField
    {
		[EnumMember]
        Email,

		[EnumMember]
        EmailEnable
    }
}
