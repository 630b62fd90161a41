/*
 * A serializable wrapper for a list of interactions, with no column mapping of its own.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Agenda
    {
        public Agenda()
        {
        }

        [DataMember]
        public List<Interaction> Interactions { get; set; }
    }
}
