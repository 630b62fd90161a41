/*
 * Data contract for a company, with Id and Name tagged with the database columns codColigada and
 * nomeFantasia.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class Company
    {
        [DataMember]
        [DataBaseColumnMap("codColigada")]
        public int Id { get; set; }

        [DataBaseColumnMap("nomeFantasia")]
        [DataMember]
        public string Name { get; set; }
    }
}
