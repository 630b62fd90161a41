/*
 * Serializable set of the values tied to unblocking a license: serial number, the contract father
 * id, the Coligada number and the customer id. CustomerID here is a string.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseUnblockInfo
    {
        #region .:Constructors:.
        #endregion

        #region ::Public Properties::
        [DataBaseColumnMap("serialNumber")]
        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("contractFatherID")]
        public int ContractFatherID { get; set; }

        [DataMember]
        [DataBaseColumnMap("coligada")]
        public int Coligada { get; set; }

        [DataMember]
        [DataBaseColumnMap("customerID")]
        public string CustomerID { get; set; }

        #endregion
    }
}
