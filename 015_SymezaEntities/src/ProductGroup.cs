/*
 * A serializable product group that pairs a string identifier tagged "id" with its group text
 * tagged "group".
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class ProductGroup
    {
        [DataBaseColumnMap("id")]
        [DataMember]
        public string GroupId { get; set; }

        [DataBaseColumnMap("group")]
        [DataMember]
        public string Group { get; set; }
    }
}
