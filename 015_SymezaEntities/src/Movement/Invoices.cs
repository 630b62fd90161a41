/*
 * Invoice header row: company name and id, invoice id and number, emission date, invoice type,
 * gross amount, and the linked order id and type. It matches PreInvoices apart from the two order
 * fields.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities.Movement
{
    [DataContract]
    public class Invoices
    {
        [DataBaseColumnMap("CompanyName")]
        [DataMember]
        public string CompanyName { get; set; }
        [DataMember]
        [DataBaseColumnMap("CompanyID")]
        public int CompanyID { get; set; }
        /// <summary>
        /// InvoiceID is an int, while InvoiceNumber below is kept as a string.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("InvoiceID")]
        public int InvoiceID { get; set; }
        [DataMember]
        [DataBaseColumnMap("EmissionDate")]
        public DateTime EmissionDate { get; set; }
        [DataBaseColumnMap("InvoiceType")]
        [DataMember]
        public string InvoiceType { get; set; }
        [DataMember]
        [DataBaseColumnMap("InvoiceNumber")]
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// Gross is a decimal, so money amounts are held in base-10 without binary rounding.
        /// </summary>
        [DataBaseColumnMap("Gross")]
        [DataMember]
        public decimal Gross { get; set; }
        [DataMember]
        [DataBaseColumnMap("OrderID")]
        public string OrderID { get; set; }
        [DataMember]
        [DataBaseColumnMap("OrderType")]
        public string OrderType { get; set; }
    }
}
