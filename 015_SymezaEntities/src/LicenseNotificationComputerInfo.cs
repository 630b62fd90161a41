/*
 * Adds a Group string, tagged with nic_grupo, to the Id, Key and Value inherited from
 * LicenseNotificationInfo.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseNotificationComputerInfo : LicenseNotificationInfo
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        [DataBaseColumnMap("nic_grupo")]
        public string Group { get; set; }

        #endregion
    }
}
