/*
 * Extends the product hierarchy with a developer customer id, a library-link flag, an installation
 * name and an optional ProductType, and can be built straight from a ProductGetResponse. Only
 * ProductType has a public setter, so a caller can classify the product after construction; every
 * other value is fixed once built.
 */
using Zentato.Publisher.Model.Products.DTOs;
using Zentato.Publisher.Model.Products.Enums;

namespace Zentato.Publisher.Model.Products.Entities
{
    public class LicenseProduct : DistributionProduct
    {
        public string DeveloperCustomerId { get; }

        public bool PublicationLinkedToLibrary { get; }

        public string InstallationName { get; private set; }

        public ProductType? ProductType { get; set; }

        public LicenseProduct(int id, string name, bool active, string library, string erpCode, string developerCustomerId, bool publicationLinkedToLibrary, string installationName) : base(id, name, active, library, erpCode)
        {
            this.DeveloperCustomerId = developerCustomerId;
            this.PublicationLinkedToLibrary = publicationLinkedToLibrary;
            this.InstallationName = installationName;
        }

        /// <summary>
        /// When the response has no PublicationLinkedToLibrary, the product gets false, since
        /// default(bool) is false. Every other value, null included, passes through unchanged.
        /// </summary>
        public LicenseProduct(ProductGetResponse productGetResponse) : this(
            id: productGetResponse.Id,
            name: productGetResponse.Name,
            active: productGetResponse.Active,
            library: productGetResponse.Library,
            erpCode: productGetResponse.ErpCode,
            developerCustomerId: productGetResponse.DeveloperCustomerId,
            publicationLinkedToLibrary: productGetResponse.PublicationLinkedToLibrary ?? default(bool),
            installationName: productGetResponse.InstallationName)
        { }
    }
}
