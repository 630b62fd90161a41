/*
 * Records one file name attached to a negotiation, linked by a plain NegotiationID rather than a
 * Negotiation object, unlike Observation, which holds the full Negotiation.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class NegotiationFile
    {
        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("negotiationFileID")]
        public int NegotiationFileID { get; set; }

        [DataMember]
        [DataBaseColumnMap("negotiationID")]
        public int NegotiationID { get; set; }

        [DataMember]
        [DataBaseColumnMap("fileName")]
        public string FileName { get; set; }

        #endregion

    }
}
