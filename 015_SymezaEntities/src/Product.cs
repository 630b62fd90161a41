/*
 * Product entity mapped column by column from the database and serialized. It holds the ID and
 * key, owning CompanyID, name, eProductType, library and version strings, info-services texts,
 * installation folder, URL parts, developer and server settings, CDN, wildcard key, a
 * serial-number trading flag, the Zentato version and verification days. Subgroup is its only
 * nested object, a ProductSubgroup marked for column mapping under the subgroup prefix.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;
using Symeza.Entities.Enums;

namespace Symeza.Entities
{
    [DataContract]
    public class Product
    {
        #region Constructors

        public Product() { }

        #endregion


        #region Properties
        /// <summary>
        /// Both [DataMember] and the column map apply to ProductID; the blank line between them has
        /// no effect on which member they decorate.
        /// </summary>
        [DataMember]

        [DataBaseColumnMap("ProductID")]
        public int ProductID { get; set; }

        [DataMember]
        [DataBaseColumnMap("productKey")]
        public string ProductKey { get; set; }

        [DataMember]
        [DataBaseColumnMap("CompanyID")]
        public int CompanyID { get; set; }

        /// <summary>
        /// Name is declared with two column maps, ProductName and Name, on the same property.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ProductName")]
        [DataBaseColumnMap("Name")]
        public string Name { get; set; }

        /// <summary>
        /// The ProductType column is held here as the eProductType enum, while ProductOrderItem and
        /// PricingProduct keep their product type as a string.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ProductType")]
        public eProductType ProductType { get; set; }

        [DataMember]
        [DataBaseColumnMap("Library")]
        public string Library { get; set; }

        [DataMember]
        [DataBaseColumnMap("MelreNiaVersion")]
        public string MelreNiaVersion { get; set; }

        [DataBaseColumnMap("InfoServicesNews")]
        [DataMember]
        public string InfoServicesNews { get; set; }

        [DataMember]
        [DataBaseColumnMap("InfoServicesModulation")]
        public string InfoServicesModulation { get; set; }

        [DataMember]
        [DataBaseColumnMap("InfoServicesSolicitations")]
        public string InfoServicesSolicitations { get; set; }

        [DataMember]
        [DataBaseColumnMap("InfoServicesSearches")]
        public string InfoServicesSearches { get; set; }

        [DataMember]
        [DataBaseColumnMap("InstallationFolder")]
        public string InstallationFoder { get; set; }

        [DataMember]
        [DataBaseColumnMap("urlBase")]
        public string UrlBase { get; set; }

        [DataMember]
        [DataBaseColumnMap("urlRelative")]
        public string UrlRelative { get; set; }

        [DataMember]
        [DataBaseColumnMap("serviceUrlRelative")]
        public string ServiceUrlRelative { get; set; }

        /// <summary>
        /// DeveloperID is a string, unlike the integer IDs above.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("DeveloperID")]
        public string DeveloperID { get; set; }

        [DataMember]
        [DataBaseColumnMap("serverType")]
        public string ServerType { get; set; }

        [DataMember]
        [DataBaseColumnMap("serverPassword")]
        public string ServerPassword { get; set; }

        [DataMember]
        [DataBaseColumnMap("cdn")]
        public string Cdn { get; set; }

        [DataMember]
        [DataBaseColumnMap("wildcardProductKey")]
        public string WildcardProductKey { get; set; }


        [DataMember]
        [DataBaseColumnMap]
        [DataBaseColumnMapPrefix("subgroup")]
        public ProductSubgroup Subgroup { get; set; }

        /// <summary>
        /// TradedWithSerialNumber and VerificationDays are non-nullable, so if they are never set
        /// they read false and 0.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("tradedWithSerialNumber")]
        public bool TradedWithSerialNumber { get; set; }

        [DataMember]
        [DataBaseColumnMap("zentatoVersion")]
        public string ZentatoVersion { get; set; }

        [DataMember]
        [DataBaseColumnMap("verificationDays")]
        public int VerificationDays { get; set; }

        #endregion

    }
}
