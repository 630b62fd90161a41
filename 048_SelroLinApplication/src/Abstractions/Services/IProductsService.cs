using SelroLin.Model.Licenses.Entities;
using SelroLin.Model.Products.Entities;

namespace SelroLin.Application.Abstractions.Services
{
    /// <summary>
    /// Licences and products (ProductsService).
    /// </summary>
    public interface IProductsService
    {
        Task<License> GetLicenseAsync(string serialNumber);
        Task<LicenseProduct> GetProductAsync(int productId);
        Task<LicenseProduct> GetLicenseProductLinkedToLibraryIdAsync(string libraryId);
    }
}
