/*
 * Activation modes, numbered zero to four; Online, being zero, is what an unset field holds.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities.Enums
{
    [DataContract]
    public enum eActivationMode
    {
		[EnumMember]
        Online = 0,
		[EnumMember]
        Offline = 1,
		[EnumMember]
        OnlineTransparently = 2,
		[EnumMember]
        OnlineDeactivationVersion = 3,
		[EnumMember]
		OfflineInZentato = 4
    }
}
