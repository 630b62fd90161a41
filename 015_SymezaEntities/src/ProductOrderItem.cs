/*
 * Orderable product used in ordering. It holds the ID, product and contract type, ERP code, name,
 * thumbnail, active and fidelity flags, group and classification IDs, renewal-penalty and shipping
 * flags, info-services texts and package dimensions, each mapped to a column. Components,
 * BasePrices and PricingCollection are serialized but carry no column map, and they stay null
 * unless assigned.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]	
    public class ProductOrderItem
    {
        #region Constructors

        public ProductOrderItem() {}

        #endregion

        #region Properties

        /// <summary>
        /// Named Id here but mapped from the ProductId column.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ProductId")]
        public int Id { get; set; }

        /// <summary>
        /// ProductType is a plain string, not the eProductType enum that Product uses.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("productType")]
        public string ProductType { get; set; }

        /// <summary>
        /// Nullable, so a missing contract type is distinct from 0; HasFidelityPoints,
        /// DistributionId and the package sizes follow the same nullable pattern.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ContractTypeId")]
        public int? ContractTypeId { get; set; }

        [DataMember]
        [DataBaseColumnMap("ErpCode")]
        public string ErpCode { get; set; }

        [DataMember]
        [DataBaseColumnMap("Name")]
        public string Name { get; set; }

        /// <summary>
        /// The property ImageThumb maps to the ThumbImage column, with the word order reversed.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ThumbImage")]
        public string ImageThumb { get; set; }

        [DataMember]
        [DataBaseColumnMap("active")]
        public bool Active { get; set; }

        [DataMember]
        [DataBaseColumnMap("hasFidelityPoints")]
        public bool? HasFidelityPoints { get; set; }

        /// <summary>
        /// Null until assigned; each component links this item to a related Product.
        /// </summary>
        [DataMember]
        public List<ProductOrderItemComponent> Components { get; set; }

        [DataMember]
        public ProductPriceCollection BasePrices { get; set; }

        [DataMember]
        public PricingCollection PricingCollection { get; set; }
        
        [DataMember]
        [DataBaseColumnMap("ProductGroupId")]
        public int ProductGroupId { get; set; }

        [DataMember]
        [DataBaseColumnMap("ProductDistributionId")]
        public int? DistributionId { get; set; } 

        [DataMember]
        [DataBaseColumnMap("ProductClassificationId")]
        public int ProductClassificationId { get; set; }

        [DataMember]
        [DataBaseColumnMap("ChargeRenewalPenalty")]
        public bool ChargeRenewalPenalty { get; set; }

        [DataMember]
        [DataBaseColumnMap("InfoServicesNews")]
        public string InfoServicesNews { get; set; }

        [DataMember]
        [DataBaseColumnMap("InfoServicesSolicitations")]
        public string InfoServicesSolicitations { get; set; }

        [DataMember]
        [DataBaseColumnMap("InfoServicesModulation")]
        public string InfoServicesModulation { get; set; }

        [DataMember]
        [DataBaseColumnMap("InfoServicesSearches")]
        public string InfoServicesSearches { get; set; }

        /// <summary>
        /// HasFreight is mapped from the ChargeShipping column, so the property name does not match
        /// the column name.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ChargeShipping")]
        public bool HasFreight { get; set; }

        [DataMember]
        [DataBaseColumnMap("media")]
        public bool Media { get; set; }

        /// <summary>
        /// Dimensions and weight are decimal?, so null means no value was given, not zero.
        /// </summary>
        [DataMember]
        [DataBaseColumnMap("ShippingPackageWidth")]
        public decimal? PackageWidth { get; set; }

        [DataMember]
        [DataBaseColumnMap("ShippingPackageHeight")]
        public decimal? PackageHeight  { get; set; }

        [DataMember]
        [DataBaseColumnMap("ShippingPackageDepth")]
        public decimal? PackageDepth  { get; set; }

        [DataMember]
        [DataBaseColumnMap("ShippingPackageWeight")]
        public decimal? PackageWeight { get; set; }

        #endregion
    }
}
