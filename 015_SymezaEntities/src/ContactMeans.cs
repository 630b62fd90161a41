/*
 * A contact means as a serializable data object: an integer identifier tagged with column "id",
 * plus a description tagged "description".
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    /// <summary>
    /// This class represents a contact means.
    /// </summary>

    [DataContract]
    public class ContactMeans
    {
        [DataBaseColumnMap("id")]
        [DataMember]
        public int ContactMeansID { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }
    }
}
