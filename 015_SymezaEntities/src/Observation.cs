/*
 * A note on a negotiation sent from one user to another. The Negotiation and both User properties
 * are nested objects mapped through column prefixes; since SenderUser and ReceiverUser share a
 * type, their distinct prefixes are what tell their columns apart.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Observation
    {
        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("observationID")]
        public int ObservationID { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("negotiation")]
        public Negotiation Negotiation { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        [DataMember]
        [DataBaseColumnMap("creationDate")]
        public DateTime CreationDate { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("senderUser")]
        public User SenderUser { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("receiverUser")]
        public User ReceiverUser { get; set; }

        #endregion

    }
}
