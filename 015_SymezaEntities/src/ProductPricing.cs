using System.Runtime.Serialization;
using System.Linq;

namespace Symeza.Entities
{
	/// <summary>
	/// Pricing plus the Price taken from one chosen payment term.
	/// </summary>
	[DataContract]
    public class ProductPricing : Pricing
	{
		[DataMember]
		public Price Price { get; set; }
        
		public ProductPricing()
		{
        }
		
        /// <summary>
        /// Copies each public property of the source onto this instance; collections are shared
        /// with the source, not cloned.
        /// </summary>
        public ProductPricing(Pricing pricing)
        {
            foreach (var property in pricing.GetType().GetProperties())
            {
                var targetProperty = pricing.GetType().GetProperty(property.Name);
                targetProperty.SetValue(this, property.GetValue(pricing, null), null);
            }

            // Prefers the current payment term, otherwise the first one; with no terms at all, or
            // a null list, Price stays null.
            if (this.PaymentTerms == null) { return; }
            var pricingPaymentTerm = this.PaymentTerms.FirstOrDefault(t => t.TermId == this.CurrentPaymentTermID);
            if (pricingPaymentTerm == null)
                pricingPaymentTerm = this.PaymentTerms.FirstOrDefault();
            
            if (pricingPaymentTerm != null)
	            this.Price = pricingPaymentTerm.Prices;
        }
	}
}
