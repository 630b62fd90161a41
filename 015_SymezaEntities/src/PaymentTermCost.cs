/*
 * Cost holds a value with discount and percentage flags. PaymentTermCost extends it with a payment
 * term, a flag for applying per parcel, a validity window, approval state and the request that
 * last changed it. PaymentTermCostCollection splits a term's costs by the local clock. GetCurrent
 * returns approved costs in effect now, and GetNext returns approved or still-pending costs that
 * start later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Interfaces;

namespace Symeza.Entities
{
    /// <summary>
    /// KnownType lets a member declared as Cost deserialize into a PaymentTermCost.
    /// </summary>
    [DataContract()]
    [KnownType(typeof(PaymentTermCost))]
    public class Cost
    {
        #region Ctors

        public Cost()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// CommercialRule.CompareTo compares this value and both flags whenever both rules have a
        /// Cost.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("cost")]
        public decimal CostValue { get; set; }

        [DataMember]
        [DataBaseColumnMap("isDiscount")]
        public bool IsDiscount { get; set; }

        [DataMember]
        [DataBaseColumnMap("isPercentage")]
        public bool IsPercentage { get; set; }

        #endregion

    }

    [DataContract()]
    public class PaymentTermCost : Cost, IRule
    {
        #region Ctors

        public PaymentTermCost()
        {
        }

        #endregion

        #region Properties

        [DataBaseColumnMap("paymentTermCostID")]
        [DataMember]
        public int PaymentTermCostID { get; set; }

        /// <summary>
        /// Gets or sets if cost will be applied on parcel. If false the cost will be applied on payment
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("applyOnParcel")]
        public bool ApplyOnParcel { get; set; }

        [DataBaseColumnMapPrefix("paymentTerm")]
        [DataMember]
        [DataBaseColumnMap]
        public PaymentTerm PaymentTerm { get; set; }


        [DataMember]
        [DataBaseColumnMap("startDate")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Se ficar null, significa que o custo termina na última parcela
        /// </summary>
        [DataBaseColumnMap("endDate")]
        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataBaseColumnMap("isApproved")]
        [DataMember]
        public bool IsApproved { get; set; }

        /// <summary>
        /// This property is used in the requests for adaptation, because it is necessary to inform the business rule that has been adapted.
        /// </summary>
        [DataMember]
        public Request LastRequest { get; set; }
        #endregion
    }

    public class PaymentTermCostCollection : List<PaymentTermCost>
    {
        /// <summary>
        /// Keeps a cost only if it is approved and its StartDate is strictly before now. A null
        /// EndDate means open-ended; otherwise now must be strictly before EndDate. Example: an
        /// approved cost starting yesterday and ending tomorrow is included, while one starting
        /// exactly now is excluded.
        /// </summary>
        public List<PaymentTermCost> GetCurrent()
        {
            var intItems = from cost in this
                           where cost.IsApproved == true
                              && DateTime.Now > cost.StartDate
                              && (cost.EndDate == null || (cost.EndDate != null && DateTime.Now < cost.EndDate.Value))
                           select cost;

            return intItems.ToList();
        }

        public List<PaymentTermCost> GetNext()
        {
            // An unapproved cost counts as pending when its LastRequest has no approval date and
            // either no approval user or one with UserID 0. Because || short-circuits, LastRequest
            // is read only for unapproved costs, so it must be non-null on each of them.
            var intAllNexts = (from cost in this
                               where cost.IsApproved == true
                                     || (cost.IsApproved == false && (!cost.LastRequest.ApprovalDate.HasValue && (cost.LastRequest.ApprovalUser == null || cost.LastRequest.ApprovalUser.UserID == 0)))
                               select cost).OfType<PaymentTermCost>().ToList();

            // Keeps costs that start after now and whose end is null or after their start.
            // Example: a pending cost starting tomorrow with no end is included; one starting
            // tomorrow and ending today is excluded.
            var intSimules = from cost in intAllNexts
                             where cost.StartDate > DateTime.Now && (cost.EndDate == null || (cost.EndDate != null && cost.EndDate.Value > cost.StartDate))
                             select cost;

            return intSimules.ToList();
        }
    }
}
