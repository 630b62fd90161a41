/*
 * Serializable record of a license owner's identity, registration numbers, postal address and
 * contact details. Each property is tagged with the column name it is mapped from. Every field
 * except CustomerID is free text with no format checks, and CustomerID is an int, unlike the
 * string CustomerID in LicenseUnblockInfo.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class LicenseOwner
    {
        #region .:Constructors:.

        #endregion

        #region ::Public Properties::
        /// <summary>
        /// An int that defaults to 0 when no value is assigned.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("customerID")]
        public int CustomerID { get; set; }

        [DataMember]
        [DataBaseColumnMap("tradeName")]
        public string TradeName { get; set; }

        /// <summary>
        /// Name carries two column maps, so it can come from either a name or an ownerName column.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("name")]
        [DataBaseColumnMap("ownerName")]
        public string Name { get; set; }

        [DataMember]
        [DataBaseColumnMap("identification")]
        public string Identification { get; set; }

        [DataMember]
        [DataBaseColumnMap("stateInscription")]
        public string StateInscription { get; set; }

        /// <summary>
        /// This tag starts with a capital letter, unlike the camel-case names on the other columns
        /// here.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("MunicipalInscription")]
        public string MunicipalInscription { get; set; }

        [DataMember]
        [DataBaseColumnMap("street")]
        public string Street { get; set; }

        [DataMember]
        [DataBaseColumnMap("number")]
        public string Number { get; set; }

        [DataMember]
        [DataBaseColumnMap("complement")]
        public string Complement { get; set; }

        [DataMember]
        [DataBaseColumnMap("district")]
        public string District { get; set; }

        [DataMember]
        [DataBaseColumnMap("city")]
        public string City { get; set; }

        /// <summary>
        /// The property is called State, but its column name is stateSymbol.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("stateSymbol")]
        public string State { get; set; }

        [DataMember]
        [DataBaseColumnMap("country")]
        public string Country { get; set; }

        [DataMember]
        [DataBaseColumnMap("zipCode")]
        public string ZipCode { get; set; }

        [DataMember]
        [DataBaseColumnMap("phone")]
        public string Phone { get; set; }

        [DataMember]
        [DataBaseColumnMap("contact")]
        public string Contact { get; set; }

        [DataMember]
        [DataBaseColumnMap("email")]
        public string Email { get; set; }
        #endregion        
    }
}
