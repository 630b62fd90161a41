/*
 * Represents a sales negotiation with its account, people, status, values and child lists of
 * products, interactions, observations and files. CompareTo answers whether two negotiations
 * differ in a chosen set of fields, handing the product list to ProductsAreEquals, which compares
 * items with ProductComparer.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Symeza.Entities.Comparers;

namespace Symeza.Entities
{
    [DataContract]
    public class Negotiation : IComparable
    {

        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("negotiationID")]
        public int NegotiationID { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("account")]
        public Account Account { get; set; }

        [DataMember]
        [DataBaseColumnMap("customerType")]
        public eCustomerType CustomerType { get; set; }

        [DataMember]
        [DataBaseColumnMap("creationDate")]
        public DateTime CreationDate { get; set; }

        [DataMember]
        [DataBaseColumnMap("endDate")]
        public DateTime? EndDate { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("creationUser")]
        public User CreationUser { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("salesman")]
        public Salesman SalesMan { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("status")]
        public Status Status { get; set; }

        [DataMember]
        [DataBaseColumnMap("estimatedValue")]
        public decimal EstimatedValue { get; set; }

        [DataMember]
        [DataBaseColumnMap("proposalValue")]
        public decimal ProposalValue { get; set; }

        [DataMember]
        [DataBaseColumnMap("closedValue")]
        public decimal ClosedValue { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("salesPossibility")]
        public SalesPossibility SalesPossibility { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("reason")]
        public Reason Reason { get; set; }

        [DataMember]
        [DataBaseColumnMap("isCharging")]
        public Boolean IsCharging { get; set; }

        [DataMember]
        public List<ProductNegotiation> Products { get; set; }

        [DataMember]
        public List<Interaction> Interactions { get; set; }

        [DataMember]
        public List<Observation> Observations { get; set; }

        [DataMember]
        public List<NegotiationFile> NegotiationFiles { get; set; }

        /// <summary>
        /// Returns 1 at the first differing field and 0 when all checked fields match, never a
        /// negative value. Account, CustomerType, CreationDate, CreationUser, Interactions,
        /// Observations and NegotiationFiles are not compared.
        /// </summary>
        public int CompareTo(object obj)
        {

            // Null or any non-Negotiation argument throws ArgumentException.
            Negotiation negotiation = obj as Negotiation;
            if (negotiation == null)
                throw new ArgumentException("Object is not a Negotiation");

            if (NegotiationID != negotiation.NegotiationID)
                return 1;

            // SalesMan with its User, Status and SalesPossibility are dereferenced on both sides,
            // so each must be set or a NullReferenceException results.
            if (SalesMan.User.UserID != negotiation.SalesMan.User.UserID)
                return 1;

            if (this.Status.StatusID != negotiation.Status.StatusID)
                return 1;

            if (this.SalesPossibility.SalesPossibilityID != negotiation.SalesPossibility.SalesPossibilityID)
                return 1;

            // Reasons are compared only when both are present, so one null and one set counts as
            // equal here. Example: ReasonID 5 against a null Reason does not return 1.
            if (this.Reason != null && negotiation.Reason != null && this.Reason.ReasonID != negotiation.Reason.ReasonID)
                return 1;

            if (this.IsCharging != negotiation.IsCharging)
                return 1;

            if (this.EstimatedValue != negotiation.EstimatedValue)
                return 1;

            if (this.ProposalValue != negotiation.ProposalValue)
                return 1;

            if (this.ClosedValue != negotiation.ClosedValue)
                return 1;

            // Lifted nullable comparison: two nulls are equal, null against a date differs, and
            // two dates must match to the tick.
            if (this.EndDate != negotiation.EndDate)
                return 1;

            if (!this.ProductsAreEquals(negotiation))
                return 1;

            return 0;
        }


        #endregion


        #region Private Methods


        /// <summary>
        /// Replaces a null Products list with an empty one on both this object and the argument, so
        /// calling CompareTo can modify either negotiation. Two empty lists match at once;
        /// otherwise SequenceEqual requires equal counts and matching items in the same order,
        /// judged by ProductComparer.
        /// </summary>
        private bool ProductsAreEquals(Negotiation negotiation) {

            

            if (this.Products == null)
                this.Products = new List<ProductNegotiation>();

            if (negotiation.Products == null)
                negotiation.Products = new List<ProductNegotiation>();

            if (this.Products.Count == 0 && negotiation.Products.Count == 0)
                return true;

            return this.Products.SequenceEqual(negotiation.Products, new ProductComparer());
        }


        #endregion

    }
}
