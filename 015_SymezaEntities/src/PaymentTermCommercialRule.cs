/*
 * Commercial rule tied to a payment term, with product and sales-info lists and a subscription
 * length. Its match runs the base match first, then requires both rules to have a PaymentTerm and
 * a SubscriptionLenght. It then compares, in order, the term id, the product list, the sales-info
 * list and the subscription id. Both list helpers replace a null list on either rule with an empty
 * one before comparing, so matching can change both objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Comparers;

namespace Symeza.Entities
{
    [DataContract()]
    public class PaymentTermCommercialRule : CommercialRule
    {
        #region ctor

        public PaymentTermCommercialRule()
            : base()
        {
            // Products starts empty but SalesInfo is left null; SalesInfoAreEquals covers that
            // case.
            Products = new List<RuleProduct>();
        }

        #endregion

        #region Properties

        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("paymentTerms")]
        [DataMember]
        public PaymentTerm PaymentTerm { get; set; }

        [DataMember]
        public ICollection<RuleProduct> Products { get; set; }

        [DataMember]
        public ICollection<CommercialRuleSalesInfo> SalesInfo { get; set; }

        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("subscriptionsLenght")]
        [DataMember]
        public SubscriptionLenght SubscriptionLenght { get; set; }
        #endregion

        #region IComparable Members

        public override int CompareTo(object obj)
        {
            if (base.CompareTo(obj) != 0)
                return 1;

            // Any other rule kind that passes the base match reaches the throw below.
            var rule = obj as PaymentTermCommercialRule;

            if (rule == null)
                throw new ArgumentException("Object is not a ProductCommercialRule");

            // Both null checks run before any field comparison, so a rule missing
            // SubscriptionLenght throws even when the two payment term ids differ.
            if (this.PaymentTerm == null || rule.PaymentTerm == null)
                throw new ArgumentException("PaymentTerm", "The value cannot be setted with a null value");

            if (this.SubscriptionLenght == null || rule.SubscriptionLenght == null)
                throw new ArgumentException("SubscriptionLenght", "The value cannot be setted with a null value");


            if (this.PaymentTerm.PaymentTermID != rule.PaymentTerm.PaymentTermID)
                return 1;

            // Compares in order through SequenceEqual with RuleProductComparer, so [A, B] against
            // [B, A] is a mismatch.
            if (!ProductsAreEquals(rule))
                return 1;

            if (!SalesInfoAreEquals(rule))
                return 1;

            if (this.SubscriptionLenght.SubscriptionID != rule.SubscriptionLenght.SubscriptionID)
                return 1;

            return 0;
        }

        private bool ProductsAreEquals(PaymentTermCommercialRule paymentTermCommercialRule)
        {
            if (this.Products == null)
                this.Products = new System.Collections.ObjectModel.Collection<RuleProduct>();

            if (paymentTermCommercialRule.Products == null)
                paymentTermCommercialRule.Products = new System.Collections.ObjectModel.Collection<RuleProduct>();

            if (this.Products.Count == 0 && paymentTermCommercialRule.Products.Count == 0)
                return true;

            return this.Products.SequenceEqual(paymentTermCommercialRule.Products, new RuleProductComparer());
        }


        /// <summary>
        /// Follows the same pattern as ProductsAreEquals but uses CommercialRuleSalesInfoComparer;
        /// two empty or null lists match.
        /// </summary>
        private bool SalesInfoAreEquals(PaymentTermCommercialRule paymentTermCommercialRule)
        {
            if (this.SalesInfo == null)
                this.SalesInfo = new System.Collections.ObjectModel.Collection<CommercialRuleSalesInfo>();

            if (paymentTermCommercialRule.SalesInfo == null)
                paymentTermCommercialRule.SalesInfo = new System.Collections.ObjectModel.Collection<CommercialRuleSalesInfo>();

            if (this.SalesInfo.Count == 0 && paymentTermCommercialRule.SalesInfo.Count == 0)
                return true;

            return this.SalesInfo.SequenceEqual(paymentTermCommercialRule.SalesInfo, new CommercialRuleSalesInfoComparer());
        }

        #endregion
    }
}
