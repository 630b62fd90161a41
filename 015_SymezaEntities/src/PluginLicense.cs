/*
 * Extends License with a serialized LicenseOwner and declares no column maps; Zentato5License
 * keeps these in its Plugins list.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class PluginLicense : License
    {
        #region Constructors

        public PluginLicense() { }
        
        #endregion

        #region Properties

        [DataMember]
        public LicenseOwner LicenseOwner { get; set; }

        #endregion
    }
}
