/*
 * Distribution lookup of an ID and a description, mapped from the DistributionID and Description
 * columns; ProductOrderItem stores a nullable DistributionId.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class ProductDistribution
    {
        [DataMember]
        [DataBaseColumnMap("DistributionID")]
        public int Id { get; set; }

        [DataMember]
        [DataBaseColumnMap("Description")]
        public string Description { get; set; }
    }
}
