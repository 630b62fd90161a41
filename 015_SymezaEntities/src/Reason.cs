/*
 * A negotiation reason with a description and a RequiresProposal flag; Negotiation.CompareTo looks
 * only at ReasonID, and only when both sides have a Reason.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Reason
    {
        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("reasonID")]
        public int ReasonID { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        [DataMember]
        [DataBaseColumnMap("RequiresProposal")]
        public bool RequiresProposal { get; set; }

        #endregion

    }
}
