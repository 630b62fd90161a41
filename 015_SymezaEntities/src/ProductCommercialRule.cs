/*
 * Commercial rule narrowed to products, a subscription length, sales info and item-quantity
 * conditions, whose CompareTo serves as an equality test. It returns 0 only when the base rule and
 * every one of these parts match, and 1 otherwise, so it gives no ordering. Comparing can replace
 * null collections on either rule with empty ones.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Comparers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class ProductCommercialRule : CommercialRule
    {
        /// <summary>
        /// New rules start with an empty product list and an items-quantity condition of &gt;= 0;
        /// ItemsQuantityActive, SubscriptionLenght and SalesInfo stay null.
        /// </summary>
        public ProductCommercialRule() : base()
        {
            this.ItemsQuantity = new CommercialRuleValue(">=", 0);
            this.Products = new List<RuleProduct>();
        }

        [DataMember]
        public ICollection<RuleProduct> Products { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("subscriptionsLenght")]
        public SubscriptionLenght SubscriptionLenght { get; set; }

        [DataMember]
        public ICollection<CommercialRuleSalesInfo> SalesInfo { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("itemsQuantityActive")]
        public CommercialRuleValue ItemsQuantityActive { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("itemsQuantity")]
        public CommercialRuleValue ItemsQuantity { get; set; }

        public override int CompareTo(object obj)
        {
            // Any difference from the base comparison counts as unequal. An argument that is not a
            // ProductCommercialRule throws ArgumentException only after the base comparison
            // returns 0.
            if (base.CompareTo(obj) != 0) { return 1; }

            ProductCommercialRule productCommercialRule = obj as ProductCommercialRule;

            if (productCommercialRule == null) { throw new ArgumentException("Object is not a ProductCommercialRule"); }

            bool checkSubscription = true;

            // Subscriptions match when both are null, or both are set with the same
            // SubscriptionID; one set and one null is unequal.
            if(this.SubscriptionLenght == null && productCommercialRule.SubscriptionLenght != null) { return 1; }
            if (this.SubscriptionLenght != null && productCommercialRule.SubscriptionLenght == null) { return 1; }
            if (this.SubscriptionLenght == null && productCommercialRule.SubscriptionLenght == null) { checkSubscription = false; }

            if (!ProductsAreEquals(productCommercialRule)) { return 1; }
            if (!SalesInfoAreEquals(productCommercialRule)) { return 1; }
            if (checkSubscription && this.SubscriptionLenght.SubscriptionID != productCommercialRule.SubscriptionLenght.SubscriptionID) { return 1; }
            // ItemsQuantityActive has no default here; a rule without it differs from one with it.
            if (!Equals(this.ItemsQuantityActive?.Value, productCommercialRule.ItemsQuantityActive?.Value)) { return 1; }
            if (string.Compare(this.ItemsQuantityActive?.Operator, productCommercialRule.ItemsQuantityActive?.Operator) != 0) { return 1; }
            // ItemsQuantity is read without null checks, so both rules need it set, as the
            // constructor does.
            if (!this.ItemsQuantity.Value.Equals(productCommercialRule.ItemsQuantity.Value)) { return 1; }
            if (string.Compare(this.ItemsQuantity.Operator, productCommercialRule.ItemsQuantity.Operator) != 0) { return 1; }
            return 0;
        }

        /// <summary>
        /// Null Products or SalesInfo on either rule are replaced with empty collections as a side
        /// effect. Non-empty lists must hold matching items in the same order under the comparer.
        /// </summary>
        private bool ProductsAreEquals(ProductCommercialRule productCommercialRule)
        {
            //Verifica se o range é igual.
            if (this.Products == null) { this.Products = new Collection<RuleProduct>(); }
            if (productCommercialRule.Products == null) { productCommercialRule.Products = new Collection<RuleProduct>(); }
            if (this.Products.Count == 0 && productCommercialRule.Products.Count == 0) { return true; }
            return this.Products.SequenceEqual(productCommercialRule.Products, new RuleProductComparer());
        }

        private bool SalesInfoAreEquals(ProductCommercialRule productCommercialRule)
        {
            //Verifica se o range é igual.
            if (this.SalesInfo == null) { this.SalesInfo = new Collection<CommercialRuleSalesInfo>(); }
            if (productCommercialRule.SalesInfo == null) { productCommercialRule.SalesInfo = new Collection<CommercialRuleSalesInfo>(); }
            if (SalesInfo.Count == 0 && productCommercialRule.SalesInfo.Count == 0) { return true; }
            return SalesInfo.SequenceEqual(productCommercialRule.SalesInfo, new CommercialRuleSalesInfoComparer());

        }

    }
}
