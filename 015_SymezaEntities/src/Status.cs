/*
 * Negotiation status with a description and a Finalize flag; Negotiation.CompareTo compares only
 * StatusID, so a description change alone does not make negotiations differ.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Status
    {
        
        [DataMember]
        [DataBaseColumnMap("statusID")]
        public int StatusID { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        [DataMember]
        [DataBaseColumnMap("finalize")]
        public bool Finalize { get; set; }
    }
}
