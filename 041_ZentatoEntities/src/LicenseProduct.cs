/*
 * A distribution product of the license kind: its constructor stores ProductGroupType.License. It
 * adds activation, developer and manufacturer ids, a version, wildcard and plan fields. The
 * product type appears twice, as the internal InternalProductType object and as the public
 * nullable ProductType enum. WildcardProduct and WildcardProductId are set independently.
 */
using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    public class LicenseProduct : DistributionProduct
    {
        public LicenseProduct()
        {
            ProductGroupId = (int)ProductGroupType.License;
        }

        public int? ActiovationVerificationDays { get; set; }
        public bool Componentized { get; set; }
        public string DeveloperCustomerId { get; set; }
        public string ManufacturerCustomerId { get; set; }
        public bool RequiresManufacturerAuth { get; set; }
        public string VersionId { get; set; }
        public bool WildcardProduct { get; set; }
        public int? WildcardProductId { get; set; }
        internal virtual InternalProductType InternalProductType { get; set; }
        public ProductType? ProductType { get; set; }
        public bool PublicationLinkedToLibrary { get; set; }
        public int RelatedProductContractId { get; set; }
        public string InstallationName { get; set; }
        public bool HasProductPlans { get; set; }
    }
}
