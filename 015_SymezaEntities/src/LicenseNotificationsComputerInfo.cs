/*
 * Serializable result holding a list of LicenseNotificationComputerInfo entries together with a
 * PagesCount value; the list stays null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseNotificationsComputerInfo
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        public long PagesCount { get; set; }

        [DataMember]
        public List<LicenseNotificationComputerInfo> LicenseNotificationComputerInfo { get; set; }

        #endregion
    }
}
