/*
 * One installment of an order payment term, linked by OrderPaymentTermID, with its place in
 * Sequence, the amount due and the maturity date, each read from a named column. OrderPaymentTerm
 * sums TotalDue across its list of these.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    public class OrderPayment
    {
        [DataMember]
        [DataBaseColumnMap("OrderPaymentTermsPaymentID")]
        public int OrderPaymentTermsPaymentID { get; set; }

        [DataMember]
        [DataBaseColumnMap("OrderPaymentTermID")]
        public int OrderPaymentTermID { get; set; }

        [DataMember]
        [DataBaseColumnMap("Sequence")]
        public int Sequence { get; set; }

        [DataBaseColumnMap("TotalDue")]
        [DataMember]
        public decimal TotalDue { get; set; }

        [DataBaseColumnMap("MaturityDate")]
        [DataMember]
        public DateTime MaturityDate { get; set; }
    }
}
