/*
 * Defines the abstract commercial rule that concrete rule kinds extend. It carries customers,
 * type, classification, trade policy, cost, validity dates and approval state, both for
 * data-contract serialization and for column mapping. CompareTo works as a match test rather than
 * an ordering: it returns 0 when two rules agree on cost, type, classification, customers and end
 * date, and 1 otherwise. Subclasses call it first, then check their own fields. The customer
 * comparison replaces a null Customers collection on either rule with an empty one, so comparing
 * can change both objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;
using Symeza.Entities.Interfaces;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections;

namespace Symeza.Entities
{
    /// <summary>
    /// Each KnownType lets the data contract serializer rebuild the concrete subclass when a member
    /// is declared as CommercialRule.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OrderCommercialRule))]
    [KnownType(typeof(ProductCommercialRule))]
    [KnownType(typeof(PaymentTermCommercialRule))]
    [KnownType(typeof(FreightCommercialRule))]
    [KnownType(typeof(SalesmanCommercialRule))]
    public abstract class CommercialRule : IRule, IComparable
    {
        public CommercialRule()
        {
            // Starts with an empty list so Customers is not null on a new rule; it can still be
            // set to null later, which CustomerAreEquals handles.
            this.Customers = new List<RuleCustomer>();
        }

        #region Properties

        [DataBaseColumnMap("commercialRuleID")]
        [DataMember]
        public int CommercialRuleID { get; set; }

        [DataMember]
        public bool Removed { get; set; }
        
        [DataMember]
        public ICollection<RuleCustomer> Customers { get; set; }

        [DataMember]
        [DataBaseColumnMap("type")]
        public eCommercialRuleType Type { get; set; }

        [DataMember]
        [DataBaseColumnMap("commercialRuleClassification")]
        public eCommercialRuleClassification Classification { get; set; }

        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("tradePolicies")]
        [DataMember]
        public TradePolicy TradePolicy { get; set; }

        [DataBaseColumnMap]
        [DataMember]
        [DataBaseColumnMapPrefix("costs")]
        public Cost Cost { get; set; }

        [DataMember]
        [DataBaseColumnMap("startDate")]
        public DateTime StartDate { get; set; }

        [DataMember]
        [DataBaseColumnMap("endDate")]
        public DateTime? EndDate { get; set; }

        [DataBaseColumnMap("ruleIsApproved")]
        [DataMember]
        public bool IsApproved { get; set; }

        /// <summary>
        /// This property is used in the requests for adaptation, because it is necessary to inform the business rule that has been adapted.
        /// </summary>
        [DataMember]
        public Request LastRequest { get; set; }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Throws when obj is not a CommercialRule, and never returns a negative value. StartDate,
        /// TradePolicy, IsApproved, Removed and LastRequest are not part of the match.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            var rule = obj as CommercialRule;

            if (rule == null)
                throw new ArgumentException("Object is not a CommercialRule");

            // Exactly one null Cost is a mismatch. When both are null, the three cost checks below
            // are skipped, which keeps them from dereferencing null.
            bool compareWithCost = true;
            if (this.Cost == null && rule.Cost != null)
                return 1;
            else if (this.Cost != null && rule.Cost == null)
                return 1;

            else if (this.Cost == null && rule.Cost == null)
                compareWithCost = false;

            if (this.Type != rule.Type)
                return 1;
            if (this.Classification != rule.Classification)
                return 1;

            if (!CustomerAreEquals(rule))
                return 1;

            if (compareWithCost)
                if (this.Cost.CostValue != rule.Cost.CostValue)
                    return 1;
            if (compareWithCost)
                if (this.Cost.IsDiscount != rule.Cost.IsDiscount)
                    return 1;
            if (compareWithCost)
                if (this.Cost.IsPercentage != rule.Cost.IsPercentage)
                    return 1;

            // Nullable comparison: two null end dates count as equal, but a null against a set
            // date does not.
            if (this.EndDate != rule.EndDate)
                return 1;

            return 0;
        }

        /// <summary>
        /// Compares in order through SequenceEqual with RuleCustomerComparer, so the same customers
        /// in a different order are a mismatch. Two empty collections match, and a null collection
        /// counts as empty.
        /// </summary>
        private bool CustomerAreEquals(CommercialRule commercialRule)
        {
            if (this.Customers == null)
                this.Customers = new Collection<RuleCustomer>();

            if (commercialRule.Customers == null)
                commercialRule.Customers = new Collection<RuleCustomer>();

            if (this.Customers.Count == 0 && commercialRule.Customers.Count == 0)
                return true;

            return this.Customers.SequenceEqual(commercialRule.Customers, new RuleCustomerComparer());
        }

        #endregion

    }
}
