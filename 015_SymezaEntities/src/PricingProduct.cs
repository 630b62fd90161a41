/*
 * Serialized pricing view of a product with its ID, its type as a string, a thumbnail image and
 * the OptionalCats and IsContract flags. Unlike ProductOrderItem, it carries no column maps.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class PricingProduct
    {

        [DataMember]
        public int ProductId { get; set; }

        [DataMember]
        public string ProductType { get; set; }

        [DataMember]
        public string ImageThumb { get; set; }

        [DataMember]
        public bool OptionalCats { get; set; }

        [DataMember]
        public bool IsContract { get; set; }
    }
}
