/*
 * Describes a payment term: its payment type, installment plan, parceling type, a formula string
 * and its attached costs. The nested payment type and installment are mapped through the
 * paymentTypes and installments column prefixes. Costs has no column map; its GetCurrent and
 * GetNext split it into costs in effect now and costs that start later.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract()]
    public class PaymentTerm
    {
        /// <summary>
        /// Backing field for ParcelingType; the property only reads and writes it.
        /// </summary>
        private ParcelingType parcelingType;

        #region Ctors
        public PaymentTerm()
        {
        }
        #endregion

        #region Properties

        [DataBaseColumnMap("paymentTermID")]
        [DataMember]
        public int PaymentTermID { get; set; }

        [DataBaseColumnMap("description")]
        [DataMember]
        public string Description { get; set; }

        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("paymentTypes")]
        [DataMember]
        public PaymentType PaymentType { get; set; }

        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("installments")]
        public Installment Installment { get; set; }

        [DataMember]
        [DataBaseColumnMap("parcelingType")]
        public ParcelingType ParcelingType
        {
            get { return this.parcelingType; }
            set { this.parcelingType = value; }
        }


        [DataMember]
        [DataBaseColumnMap("formula")]
        public string Formula { get; set; }


        [DataMember]
        public PaymentTermCostCollection Costs { get; set; }
        #endregion
    }
}
