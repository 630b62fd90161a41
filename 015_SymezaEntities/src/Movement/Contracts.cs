/*
 * Serializable row describing one contract item. It holds the contract and item ids, product name,
 * serial number and license status, together with modality, price, a CatsStatus text, a
 * cancellation reason and a start and end date. Each property is tagged with a column of the same
 * name. The dates are non-nullable DateTime values, so an unassigned date reads as
 * DateTime.MinValue, and an unassigned Price reads as 0.
 */
using System;
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities.Movement
{
    [DataContract]
    public class Contracts
    {
        #region .:Constructors:.
        #endregion

        #region :Public Properties::
        [DataBaseColumnMap("CatsStatus")]
        [DataMember]
        public string CatsStatus { get; set; }

        [DataBaseColumnMap("CancellationReason")]
        [DataMember]
        public string CancellationReason { get; set; }

        [DataBaseColumnMap("StartDate")]
        [DataMember]
        public DateTime StartDate { get;set; }

        [DataBaseColumnMap("EndDate")]
        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        [DataBaseColumnMap("ContractItemID")]
        public int ContractItemID { get; set; }

        [DataBaseColumnMap("ProductName")]
        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        [DataBaseColumnMap("LicenseStatus")]
        public string LicenseStatus { get; set; }

        [DataBaseColumnMap("ContractID")]
        [DataMember]
        public int ContractID { get; set; }

        [DataBaseColumnMap("SerialNumber")]
        [DataMember]
        public string SerialNumber { get; set; }

        [DataBaseColumnMap("Modality")]
        [DataMember]
        public string Modality { get; set; }

        [DataMember]
        [DataBaseColumnMap("Price")]
        public decimal Price { get; set; }
        #endregion
    }
}
