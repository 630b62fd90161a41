/*
 * Key/value entry with an id, used for notification details. Each property carries one
 * DataBaseColumnMap per column prefix (nie, nip, nic, nia, nii), listing every column name it can
 * correspond to.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseNotificationInfo
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        /// <summary>
        /// Id, Key and Value each list the same five prefixes, so a row with any one prefix fills
        /// all three.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("nie_id")]
        [DataBaseColumnMap("nip_id")]
        [DataBaseColumnMap("nic_id")]
        [DataBaseColumnMap("nia_id")]
        [DataBaseColumnMap("nii_id")]
        public long Id { get; set; }

        [DataMember]
        [DataBaseColumnMap("nie_rotulo")]
        [DataBaseColumnMap("nic_rotulo")]
        [DataBaseColumnMap("nia_rotulo")]
        [DataBaseColumnMap("nii_rotulo")]
        [DataBaseColumnMap("nip_rotulo")]
        public string Key { get; set; }

        [DataMember]
        [DataBaseColumnMap("nie_valor")]
        [DataBaseColumnMap("nic_valor")]
        [DataBaseColumnMap("nia_valor")]
        [DataBaseColumnMap("nii_valor")]
        [DataBaseColumnMap("nip_valor")]
        public string Value { get; set; }
        #endregion
    }
}
