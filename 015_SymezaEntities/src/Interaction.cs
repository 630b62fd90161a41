/*
 * One recorded interaction: its creation time, the next contact date, a note, and the user who
 * created it. Negotiation and CreationUser are nested objects read from columns with the
 * negotiation and creationUser prefixes.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Interaction
    {
        public Interaction()
        {
        }

        [DataMember, DataBaseColumnMap("interactionID")]
        public int InteractionID { get; set; }

        [DataMember, DataBaseColumnMap, DataBaseColumnMapPrefix("negotiation")]
        public Negotiation Negotiation { get; set; }

        [DataMember, DataBaseColumnMap("creationDate")]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// NextContact is a non-nullable DateTime, so an unset value is DateTime.MinValue.
        /// </summary>
        [DataMember, DataBaseColumnMap("nextContact")]
        public DateTime NextContact { get; set; }

        [DataMember, DataBaseColumnMap("observation")]
        public string Observation { get; set; }

        [DataMember, DataBaseColumnMap, DataBaseColumnMapPrefix("creationUser")]
        public User CreationUser { get; set; }
    }
}
