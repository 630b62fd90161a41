/*
 * Pricing result that adds a list of priced items to the inherited Pricing data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class ShoppingPricing : Pricing
    {
        [DataMember]
        public List<PricingItem> Items { get; set; }

        public ShoppingPricing() { }
    }
}
