/*
 * Line detail for a bond: product name, decimal unit price and serial number, each tagged with its
 * same-named column. It has the same shape as InvoicesDetails and PreInvoicesDetails.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities.Movement
{
    public class BondsDetails
    {
        [DataMember]
        [DataBaseColumnMap("ProductName")]
        public string ProductName { get; set; }
        [DataBaseColumnMap("UnitPrice")]
        [DataMember]
        public decimal UnitPrice { get; set; }
        [DataBaseColumnMap("SerialNumber")]
        [DataMember]
        public string SerialNumber { get; set; }
    }
}
