/*
 * Holds the fields shared by every product kind. GeneralProduct, ImplantationProduct,
 * MaintenanceProduct, PackageProduct and the abstract DistributionProduct derive from it. The kind
 * is stored as the integer ProductGroupId, which only derived constructors can set, and is read
 * back as a ProductGroupType.
 */
using Zentato.Entities.Enums;
using System.Collections.Generic;

namespace Zentato.Entities
{
    public class BaseProduct
    {
        public bool Active { get; set; }
        public int CompanyId { get; set; }
        /// <summary>
        /// The setter is protected, so outside code cannot change the group, and a BaseProduct
        /// created directly keeps the default 0.
        /// </summary>
        public int ProductGroupId { get; protected set; }
        public int BillingBranchErpId { get; set; }
        /// <summary>
        /// Casts the stored id without any range check, so an id with no matching ProductGroupType
        /// member gives an unnamed enum value rather than an error. Example: a GeneralProduct
        /// returns ProductGroupType.GeneralProduct because its constructor stored that member's
        /// value.
        /// </summary>
        public ProductGroupType ProductGroup
        {
            get { return (ProductGroupType)ProductGroupId; }
        }
        public string ErpCode { get; set; }
        public int? ErpId { get; set; }
        public int FlagshipStoreId { get; set; }
        public bool HasPrivacyRestriction { get; set; }
        public int Id { get; set; }
        public string Image { get; set; }
        public string ImageThumb { get; set; }
        public string Library { get; set; }
        public string Name { get; set; }
        public bool ShowInStore { get; set; }
        public bool TradingWithSubscription { get; set; }
        public List<ProductComponent> Components { get; set; }
        public ProductClassification ProductClassification { get; set; }
        /// <summary>
        /// Internal, so only code in this assembly can reach it; ProductClassification above is the
        /// public counterpart.
        /// </summary>
        internal virtual InternalProductClassification InternalProductClassification { get; set; }
        public int? TradePolicyDetailId { get; set; }
        /// <summary>
        /// Each of the three ProductDetail references sits beside its own nullable id, and nothing
        /// here keeps the two in step.
        /// </summary>
        public virtual ProductDetail TradePolicyDetail { get; set; }
        public int? ProductDetailId { get; set; }
        public virtual ProductDetail ProductDetail { get; set; }
        public int? TechnicalInformationsDetailId { get; set; }
        public virtual ProductDetail TechnicalInformationsDetail { get; set; }
        public int? DepartmentId { get; set; }
        public Department Department { get; set; }
        public int? ProductSubgroupId { get; set; }
        public int? StoreProductPriority { get; set; }
        public ProductEdition? ProductEdition { get; set; }
        public ProductCatalog? ProductCatalog { get; set; }
    }
}
