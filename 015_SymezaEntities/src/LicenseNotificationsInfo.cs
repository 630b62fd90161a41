/*
 * Serializable result holding a list of LicenseNotificationInfo entries together with a PagesCount
 * value; the list stays null until assigned.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseNotificationsInfo
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        public long PagesCount { get; set; }

        [DataMember]
        public List<LicenseNotificationInfo> LicenseNotificationInfo { get; set; }

        #endregion

    }
}
