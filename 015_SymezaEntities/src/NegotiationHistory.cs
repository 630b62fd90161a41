/*
 * Adds a history ID and history date to a Negotiation; the inherited CompareTo ignores both, so
 * snapshots differing only there compare as equal.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class NegotiationHistory : Negotiation
    {
        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("negotiationHistoryID")]
        public int NegotiationHistoryID { get; set; }


        [DataMember]
        [DataBaseColumnMap("historyDate")]
        public DateTime HistoryDate { get; set; }


        #endregion
    }
}
