/*
 * Picks one ProductPricing out of the collection, either by subscription id or by the shortest
 * chargeable subscription. It also builds a new collection in which retroactivity is calculated on
 * a ProductPricing made from each entry. Lookups give null, or the first entry, when nothing
 * matches.
 */
using Symeza.Entities.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Symeza.Entities
{
    public class PricingCollection : Collection<ProductPricing>
    {
        public Pricing GetPricing(int subscriptionID)
        {
            // A single pricing is returned for subscription 0 without checking its subscriptions.
            // Elsewhere a pricing with null Subscriptions is skipped.
            if (this.Count == 1 && subscriptionID == 0) { return this.FirstOrDefault(); }
            // Otherwise the first pricing that lists a subscription with that id is returned; null
            // when none does.
            foreach (Pricing p in this)
            {
                List<SubscriptionLenght> subscriptionLenghts = p.Subscriptions;
                if (subscriptionLenghts != null && subscriptionLenghts.Where(s => s.SubscriptionID == subscriptionID).Count() > 0)
                {
                    return p;
                }
            }
            return null;
        }

        public Pricing GetPricingOfMinSubscription()
        {
            // Takes the shortest chargeable length of each pricing, then returns the first pricing
            // whose chargeable lengths contain the overall minimum: lengths {12, 24} and {1}
            // select the second. With no chargeable subscriptions anywhere it returns the first
            // entry, or null on an empty collection.
            List<int> minSubscriptions = new List<int>();
            foreach (Pricing p in this)
            {
                if (p.Subscriptions != null && p.Subscriptions.Count > 0)
                {
                    var chargeableSubscriptions = p.Subscriptions.Where(s => s.Chargeable);
                    if (chargeableSubscriptions != null && chargeableSubscriptions.Count() > 0)
                    {
                        minSubscriptions.Add(chargeableSubscriptions.Select(s => s.Lenght).Min());
                    }

                }
            }
            if (minSubscriptions == null || minSubscriptions.Count <= 0) { return this.FirstOrDefault(); }

            return this.Where(p => p.Subscriptions != null && p.Subscriptions.Where(s => s.Chargeable).Select(s => s.Lenght).Contains(minSubscriptions.Min())).FirstOrDefault();

        }

        public PricingCollection GetPricingCollectionRetroactivity(DateTime? maturityDate)
        {
            PricingCollection pricingCollection = new PricingCollection();

            // The first pricing offering a length-1 subscription supplies the monthly rate for
            // every entry when its CurrentPrice is positive. Otherwise each entry derives its own
            // rate from its shortest subscription.
            ProductPricing appOnly = this.Where(p => p.Subscriptions != null && p.Subscriptions.Count > 0 && p.Subscriptions.Any(s => s.Lenght == 1)).FirstOrDefault();
            foreach (var item in this)
            {
                //Cópia de ProductPricing
                ProductPricing productPricingCopy = new ProductPricing(item);
                if (appOnly != null && appOnly.CurrentPrice > 0)
                {
                    productPricingCopy.CalculateRetroactivity(maturityDate, appOnly.CurrentPrice);
                }
                else
                {
                    productPricingCopy.CalculateRetroactivity(maturityDate);
                }
                pricingCollection.Add(productPricingCopy);
            }
            return pricingCollection;
        }
    }
}
