/*
 * Authorization request for a portal product that links a User, an Account and a ProductOrderItem
 * with a status, request and reply times, a total item count and a list of
 * PortalProductAuthorizationHistory entries. Only Id and the two dates carry column maps; the
 * nested objects, TotalItems and History have none.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class PortalProductAuthorization
    {
        #region Constructors

        public PortalProductAuthorization(){}

        #endregion

        #region Properties

        [DataMember]
        [DataBaseColumnMap("authorizationID")]
        public int Id { get; set; }

        [DataMember]
        public User User { get; set; }

        [DataMember]
        public ProductOrderItem Product { get; set; }

        [DataMember]
        public Account Account { get; set; }

        [DataMember]
        public PortalProductAuthorizationStatus Status { get; set; }

        [DataMember]
        [DataBaseColumnMap("requestDate")]
        public DateTime RequestDate { get; set; }

        /// <summary>
        /// ReplyDate is a non-nullable DateTime, so a reply that was never set reads as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("replyDate")]
        public DateTime ReplyDate { get; set; }

        [DataMember]
        public int TotalItems { get; set; }

        /// <summary>
        /// Null until assigned, because no constructor creates the list.
        /// </summary>
        [DataMember]
        public List<PortalProductAuthorizationHistory> History { get; set; }

        #endregion

    }
}
