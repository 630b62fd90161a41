/*
 * Pre-invoice header row with company name and id, invoice id and number, emission date, invoice
 * type and gross amount. It has the same fields as Invoices except OrderID and OrderType.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities.Movement
{
    [DataContract]
    public class PreInvoices
    {
        [DataBaseColumnMap("CompanyName")]
        [DataMember]
        public string CompanyName { get; set; }
        [DataBaseColumnMap("CompanyID")]
        [DataMember]
        public int CompanyID { get; set; }
        /// <summary>
        /// InvoiceID is numeric, while InvoiceNumber below is held as a string.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("InvoiceID")]
        public int InvoiceID { get; set; }
        [DataMember]
        [DataBaseColumnMap("EmissionDate")]
        public DateTime EmissionDate { get; set; }
        [DataMember]
        [DataBaseColumnMap("InvoiceType")]
        public string InvoiceType { get; set; }
        [DataMember]
        [DataBaseColumnMap("InvoiceNumber")]
        public string InvoiceNumber { get; set; }
        [DataMember]
        [DataBaseColumnMap("Gross")]
        public decimal Gross { get; set; }
    }
}
