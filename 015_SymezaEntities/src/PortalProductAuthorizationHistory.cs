/*
 * One history entry of a portal product authorization, linked through AuthorizationID to the same
 * authorizationID column that PortalProductAuthorization.Id maps. Besides the date, it nests User,
 * Account and PortalProductAuthorizationStatus objects, each marked for column mapping under a
 * name prefix rather than a single column name.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class PortalProductAuthorizationHistory
    {
        #region Constructors

        public PortalProductAuthorizationHistory(){}

        #endregion

        #region Properties

        [DataMember]
        [DataBaseColumnMap("authorizationHistoryID")]
        public int HistoryID { get; set; }

        [DataMember]
        [DataBaseColumnMap("authorizationID")]
        public int AuthorizationID { get; set; }

        [DataMember]
        [DataBaseColumnMap("date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Uses a column map with no name plus the prefix user; Account and Status below follow the
        /// same pattern with their own prefixes.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("user")]
        public User User { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("account")]
        public Account Account { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("status")]
        public PortalProductAuthorizationStatus Status { get; set; }

        #endregion

    }
}
