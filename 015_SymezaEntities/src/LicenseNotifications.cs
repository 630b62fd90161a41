/*
 * Serializable result holding a list of LicenseNotification records together with a PagesCount
 * value; the list is null until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseNotifications
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataMember]
        public long PagesCount { get; set; }

        [DataMember]
        public List<LicenseNotification> LicenseNotification { get; set; }
        #endregion
    }
}
