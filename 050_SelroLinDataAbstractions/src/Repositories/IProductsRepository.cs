/*
 * Declares asynchronous product and license access: products by ERP product id, the product tied
 * to a library id, a license by serial number, and recording a license's last update.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using SelroLin.Model.Licenses.Entities;
using SelroLin.Model.Products.Entities;

namespace SelroLin.Data.Abstractions.Repositories
{
    public interface IProductsRepository
    {
        /// <summary>
        /// One ERP product id can yield several license products.
        /// </summary>
        Task<List<LicenseProduct>> GetProductAsync(int erpProductId);
        
        Task<LicenseProduct> GetProductLinkedToLibraryIdAsync(string libraryId);

        Task PutLicenseLastUpdateAsync(string serialNumber);

        Task<License> GetLicenseAsync(string serialNumber);
    }
}
