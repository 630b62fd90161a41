/*
 * Invoice line detail: product name, unit price and serial number, each tagged with its same-named
 * column. BondsDetails and PreInvoicesDetails share this shape.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities.Movement
{
    public class InvoicesDetails
    {
        [DataBaseColumnMap("ProductName")]
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        [DataBaseColumnMap("UnitPrice")]
        public decimal UnitPrice { get; set; }
        [DataBaseColumnMap("SerialNumber")]
        [DataMember]
        public string SerialNumber { get; set; }
    }
}
