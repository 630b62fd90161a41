/*
 * Ties an order to one payment term, with an optional card transaction, card brand, online
 * transfer type and BNDES installment count, plus its installments in Payments. PaymentTermTotal
 * is stored on its own and is not computed from Payments. GetTotalDueOfPayments sums the
 * installments instead.
 */
using System.Collections.Generic;
using System.Linq;
using Symeza.DataAccess.DataAnnotations.Attributes;
using System;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    public class OrderPaymentTerm
    {
        private List<decimal> _paymentValues;

        [DataBaseColumnMap("OrderPaymentTermID")]
        [DataMember]
        public int OrderPaymentTermID { get; set; }

        [DataBaseColumnMap("OrderID")]
        [DataMember]
        public int OrderID { get; set; }

        [DataMember]
        [DataBaseColumnMap("CreditCardTransactionID")]
        public int? CreditCardTransactionID { get; set; }

        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("paymentTerms")]
        [DataMember]
        public PaymentTerm PaymentTerm { get; set; }

        [DataMember]
        public decimal PaymentTermTotal { get; set; }

        [DataMember]
        public List<OrderPayment> Payments { get; set; }

        [DataMember]
        public List<DateTime> CustomMaturityDates { get; set; }

        [DataMember]
        [DataBaseColumnMap("CreditCardBrand")]
        public string CreditCardBrand { get; set; }

        [DataMember]
        [DataBaseColumnMap("OnlineTransferType")]
        public string OnlineTransferType { get; set; }

        [DataMember]
        [DataBaseColumnMap("BNDESInstallmentsQuantity")]
        public int? BNDESInstallmentsQuantity { get; set; }

        public decimal GetTotalDueOfPayments()
        {
            // Null and empty lists both give zero, and the null check keeps Sum from throwing
            // ArgumentNullException. E.g. installments of 100 and 50.50 return 150.50.
            if (Payments == null || Payments.Count == 0)
                return 0;

            return Payments.Sum(p => p.TotalDue);
        }
    }
}
