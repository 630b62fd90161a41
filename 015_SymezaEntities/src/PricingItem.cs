/*
 * Data contract bundling a pricing product, its active item and media counts, a subscription
 * length and a price, with no logic of its own.
 */
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class PricingItem
    {
        [DataMember]
        public PricingProduct PricingProduct { get; set; }

        [DataMember]
        public int ItemsQuantityActive { get; set; }

        [DataMember]
        public int MediaQuantity { get; set; }

        [DataMember]
        public SubscriptionLenght SubscriptionLenght { get; set; }

        [DataMember]
        public decimal Price { get; set; }
    }
}
