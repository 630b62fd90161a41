using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using System.Collections.Generic;
using System.Linq;
using Zentato.Entities;

namespace SelroLin.Infrastructure.Repository
{
    /// <summary>
    /// The products service (AppInfo.ProductsServiceUri): products by ERP product or library, and
    /// the system plugins of a product. Failures give null.
    /// </summary>
    public class ProductsRepository : ResourcesRepository
    {
        private readonly string _url;

        public ProductsRepository(WebApiRequester webApiRequester, string url) : base(webApiRequester)
        {
            _url = url;
        }

        public List<LicenseProduct> GetProductByERPProductID(int erpProductId)
        {
            try
            {
                return GetMany<LicenseProduct>(_url, odataFilter: new { filter = $"ERPProduct/ProductID eq {erpProductId}" }).ToList();
            }
            catch { return null; }
        }

        public LicenseProduct GetProductByLibraryID(string libraryId)
        {
            try
            {
                return GetMany<LicenseProduct>(_url, odataFilter: new { filter = $"Library eq '{libraryId?.Replace("'", "''")}'" }).FirstOrDefault();
            }
            catch { return null; }
        }

        public List<SystemPlugin> GetSystemPlugins(int productId)
        {
            try
            {
                return GetMany<SystemPlugin>($"{_url}/{productId}/SystemPlugins").ToList();
            }
            catch { return null; }
        }
    }
}
