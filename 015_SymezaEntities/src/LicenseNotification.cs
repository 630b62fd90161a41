/*
 * Serializable record of one license notification, with its id, serial number and date tagged with
 * the ntf_ columns. The five lists of detail entries carry no column map and stay null until
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseNotification
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        [DataBaseColumnMap("ntf_id")]
        public long Id { get; set; }

        [DataMember]
        [DataBaseColumnMap("ntf_serial")]
        public string SerialNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("ntf_datahora")]
        public DateTime Date { get; set; }

        /// <summary>
        /// AdditionalInfo, Exceptions, Unconformity and Zentato share one key/value entry type and
        /// differ only in which list holds an entry.
        /// </summary>
        [DataMember]
        public List<LicenseNotificationInfo> AdditionalInfo { get; set; }

        [DataMember]
        public List<LicenseNotificationComputerInfo> ComputerInfo { get; set; }

        [DataMember]
        public List<LicenseNotificationInfo> Exceptions { get; set; }

        [DataMember]
        public List<LicenseNotificationInfo> Unconformity { get; set; }

        [DataMember]
        public List<LicenseNotificationInfo> Zentato { get; set; }
        #endregion
    }
}
