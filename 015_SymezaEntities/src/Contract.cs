/*
 * Serializable contract record for an account's product. It combines column-mapped scalar fields,
 * the nested SubscriptionLenght and License objects tagged with column prefixes, and a pricing
 * collection that carries no column tag.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities;
using Symeza.Entities.Enums;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Contract
    {
        [DataMember]
        [DataBaseColumnMap("SerialNumber")]
        public string SerialNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("accountID")]
        public int AccountID { get; set; }

        /// <summary>
        /// SubscriptionLenght carries both a column prefix and a bare column-map attribute, as
        /// License does below. The prefix tags the nested object's columns with
        /// "subscriptionsLenght".
        /// </summary>
        [DataMember]
        [DataBaseColumnMapPrefix("subscriptionsLenght")]
        [DataBaseColumnMap]
        public SubscriptionLenght SubscriptionLenght { get; set; }                

        [DataMember]
        [DataBaseColumnMap("ContractProductID")]
        public int ProductErpId { get; set; }

        [DataMember]
        [DataBaseColumnMap("ProductId")]
        public int ProductId { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string ProductName { get; set; }

        [DataMember]
        [DataBaseColumnMap("productKeyRmDefault")]
        public string ProductErpCode { get; set; }

        /// <summary>
        /// ProductPricingCollection has no column-map attribute, so it is serialized but not tagged
        /// with any column.
        /// </summary>
        [DataMember]
        public PricingCollection ProductPricingCollection { get; set; }

        [DataMember]
        [DataBaseColumnMap("StartDate")]
        public DateTime StartDate { get; set; }

        [DataMember]
        [DataBaseColumnMap("EndDate")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// MaturityDate has no storage of its own: it reads and writes EndDate, so the two always
        /// hold the same value, and both are serialized.
        /// </summary>
        [DataMember]
        public DateTime? MaturityDate { get => EndDate; set => EndDate = value; }

        [DataMember]
        [DataBaseColumnMap("OptionalCATS")]
        public bool OptionalCATS { get; set; }

        /// <summary>
        /// This one property is tagged with two column names, ContractStatus and CatsStatus.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ContractStatus")]
        [DataBaseColumnMap("CatsStatus")]
        public eContractStatus ContractStatus { get; set; }

        [DataMember]
        [DataBaseColumnMap("ActiveContract")]
        public bool ActiveContract { get; set; }

        [DataMember]
        [DataBaseColumnMap("ReasonCancellation")]
        public String ReasonCancellation { get; set; }

        [DataMember]
        [DataBaseColumnMap("TerminateReason")]
        public String TerminateReason { get; set; }

        [DataMember]
        [DataBaseColumnMap("ProductType")]
        public eProductType ProductType { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("licenses")]
        public License License { get; set; }

        /// <summary>
        /// Cancelled is stored under CancelledContract and kept separately from ActiveContract and
        /// ContractStatus.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("CancelledContract")]
        public bool Cancelled { get; set; }
    }
}
