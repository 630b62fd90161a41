/*
 * Carries a whole sales order for data-contract serialization and column-mapped loading. Scalar
 * columns sit beside nested entities such as account, shipping option, status, salesman, currency
 * and store, and beside child lists of items, history, payment terms, approval statuses and
 * invoice info. Most scalars name their column explicitly, while nested entities pair a bare
 * [DataBaseColumnMap] with a DataBaseColumnMapPrefix. Members with no column map, including every
 * list, carry only [DataMember].
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class Order
    {
        [DataMember]
        [DataBaseColumnMap("orderID")]
        public int Id { get; set; }

        [DataMember]
        [DataBaseColumnMap("companyID")]
        public int CompanyId { get; set; }

        /// <summary>
        /// User and ShippingAddress, unlike CreationUser and Account, have neither a column map nor
        /// a prefix.
        /// </summary>
        [DataMember]
        public User User { get; set; }

        [DataMember]
        [DataBaseColumnMapPrefix("creationUser")]
        [DataBaseColumnMap]
        public User CreationUser { get; set; }

        [DataMember]
        [DataBaseColumnMapPrefix("accounts")]
        [DataBaseColumnMap]
        public Account Account { get; set; }

        [DataMember]
        public Address ShippingAddress { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("shippingOptions")]
        public ShippingOption ShippingOption { get; set; }

        [DataMember]
        [DataBaseColumnMap("shippingPrice")]
        public decimal ShippingPrice { get; set; }

        [DataMember]
        [DataBaseColumnMap("shippingTrackingCode")]
        public string ShippingTrackingCode { get; set; }

        [DataMember]
        [DataBaseColumnMap("finished")]
        public bool Finished { get; set; }

        [DataMember]
        [DataBaseColumnMap("countryCode")]
        public string CountryCode { get; set; }

        [DataMember]
        public CultureInfo CountyCultureInfo { get; set; }

        /// <summary>
        /// The class creates none of its lists, so Items and the other collections stay null until
        /// they are assigned.
        /// </summary>
        [DataMember]
        public List<OrderItem> Items { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("orderStatus")]
        public OrderStatus Status { get; set; }

        [DataMember]
        public List<OrderHistory> History { get; set; }

        [DataMember]
        [DataBaseColumnMap("date")]
        public DateTime Date { get; set; }

        [DataMember]
        [DataBaseColumnMap("numeroMovRM")]
        public string NumeroMovRM { get; set; }

        [DataMember]
        [DataBaseColumnMap("idMovRM")]
        public int IdMovRM { get; set; }

        /// <summary>
        /// TotalOrders has no column map and is not derived from Items anywhere in this class.
        /// </summary>
        [DataMember]
        public int TotalOrders { get; set; }

        [DataMember]
        [DataBaseColumnMap("PricingPaymentTermID")]
        public int PricingPaymentTermID { get; set; }

        [DataMember]
        public List<OrderPaymentTerm> OrderPaymentTerms { get; set; }

        [DataMember]
        [DataBaseColumnMap("additionalCost")]
        public decimal AdditionalCost { get; set; }

        /// <summary>
        /// Nullable, so a null points value stays distinct from zero.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("FidelityPoints")]
        public int? FidelityPoints { get; set; }

        [DataMember]
        [DataBaseColumnMap("Discount")]
        public decimal Discount { get; set; }

        [DataMember]
        [DataBaseColumnMap("total")]
        public decimal Total { get; set; }

        [DataMember]
        [DataBaseColumnMap("orderTypeRM")]
        public string OrderTypeRM { get; set; }

        [DataMember]
        public List<InvoiceInfo> InvoiceInfo { get; set; }

        [DataMember]
        [DataBaseColumnMap("BranchID")]
        public int BranchID { get; set; }

        [DataMember]
        [DataBaseColumnMap("SalesmanID")]
        public int SalesmanID { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("salesman")]
        public Salesman Salesman { get; set; }

        [DataMember]
        [DataBaseColumnMap("SalesGroupID")]
        public int SalesGroupID { get; set; }

        /// <summary>
        /// Recomputed on each read and never serialized, because it lacks [DataMember]. A zero
        /// Total short-circuits to zero; otherwise shipping and additional cost are added and the
        /// discount is subtracted. E.g. Total 100, shipping 10, additional 5 and discount 15 give
        /// 100, while Total 0 with shipping 10 gives 0.
        /// </summary>
        public decimal CalulatedTotal { get { return Total == 0 ? Total : Total + ShippingPrice + AdditionalCost - Discount; } }

        [DataMember]
        [DataBaseColumnMap("observation")]
        public string Observation { get; set; }

        [DataMember]
        [DataBaseColumnMap("IsAutomaticRenewal")]
        public bool IsAutoRenewal { get; set; }

        [DataMember]
        public bool IsManualPricing { get; set; }
        
        [DataMember]
        public List<OrderApprovalStatus> ApprovalStatus { get; set; }

        [DataMember]
        public bool IsCalculatedBySystem { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("Currency")]
        public Currency Currency { get; set; }

        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("PortalStore")]
        [DataMember]
        public PortalStore Store { get; set; }

        /// <summary>
        /// OrderObjective and Origin are enum-typed but mapped to single named columns, like the
        /// plain scalars.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("OrderObjective")]
        public eOrderObjective OrderObjective { get; set; }

        [DataMember]
        [DataBaseColumnMap("LendingMonths")]
        public int LendingMonths { get; set; }

        [DataMember]
        [DataBaseColumnMap("Paid")]
        public bool Paid { get; set; }

        [DataMember]
        [DataBaseColumnMap("DiscountPercent")]
        public decimal DiscountPercent { get; set; }

        [DataMember]
        [DataBaseColumnMap("IntegratorId")]
        public string IntegratorId { get; set; }

        [DataMember]
        [DataBaseColumnMap("Origin")]
        public OrderOrigin Origin { get; set; }


    }
}
