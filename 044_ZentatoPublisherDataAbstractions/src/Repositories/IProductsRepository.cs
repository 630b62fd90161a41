using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Products.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    /// <summary>
    /// <para>Provides methods for products-related operations.</para>
    /// </summary>
    public interface IProductsRepository
    {
        /// <summary>
        /// Gets the details of a product.
        /// </summary>
        /// <param name="productId">Computable product identifier.</param>
        Task<LicenseProduct?> GetLicenseProductAsync(int productId);

        /// <summary>
        /// Gets the lists of the products with their references.
        /// </summary>
        /// <param name="libraryId">Library identifier.</param>
        Task<IEnumerable<LicenseProduct>?> GetLicenseProductAsync(string libraryId);

        /// <summary>
        /// Gets the details of a product.
        /// </summary>
        /// <param name="productIds">A list with product identifiers.</param>
        Task<List<LicenseProduct?>> GetLicenseProductsAsync(IEnumerable<int> productIds);

        /// <summary>
        /// <para>Gets the componet id of a product.</para>
        /// </summary>
        /// <param name="serialNumber">Licens serial number.</param>
        /// <param name="productId">Product identifier.</param>
        Task<ProductRelatedComponent?> GetProductRelatedComponentAsync(string serialNumber, int productId);

        /// <summary>
        /// <para>Returns how many publications are dependent on a component.</para>
        /// </summary>
        /// <param name="componentId">Component identifier.</param>
        Task<int> GetComponentPublicationsCountAsync(int componentId);
    }
}
