/*
 * Reads product data from two services through the base repository's GetMany: a products endpoint
 * filtered by ERP code, and a vendor-update endpoint that lists a system's plugins. Each base URL
 * comes from app settings, with a built-in fallback.
 */
using System.Configuration;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentato.Publication.Repositories
{
    public class ProductRepository : ResourcesRepository
    {
        string _productUrl = ConfigurationManager.AppSettings["productsService"] ?? "https://api.vendor.example/v1/Products";
        string _updateFunctionUrl = ConfigurationManager.AppSettings["vendorUpdateService"] ?? "https://api.vendor.example/v1/VendorUpdate";

        public ProductRepository(WebApiRequester webApiRequester) : base(webApiRequester) { }

        /// <summary>
        /// Grab the license product by abbreviation
        /// </summary>
        /// <param name="productKey">Product abbreviation</param>
        /// <returns>License Product</returns>
        public BaseProduct GetByProductKey(string productKey)
        {
            try
            {
                // Single quotes are doubled to form a valid OData string literal, so O'Neil
                // becomes 'O''Neil'. A null key yields the empty literal ''.
                var filterEqualsErpCode = $"LicenseProducts/ErpCode eq '{productKey?.Replace("'", "''")}'";
                // Only the first match is returned; no match, or any exception, gives null.
                return base.GetMany<BaseProduct>(this._productUrl, odataFilter: new { filter = filterEqualsErpCode })
                    .FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        public List<ProductUseRight> GetSystemPlugins(string serialNumber, int componentId, int productId)
        {
            try
            {
                string url = $"{_updateFunctionUrl}/GetSystemPlugins?productId={productId}&serialNumber={serialNumber}&componentId={componentId}";
                return base.GetMany<ProductUseRight>(url).ToList();
            }
            catch (Symeza.DataAccess.Exceptions.WebApiResponseException e)
            {
                // A 404 means no plugins exist for this serial, component and product, and yields
                // null. Any other API error is rethrown, and non-API exceptions propagate
                // uncaught.
                if (e.StatusCode == System.Net.HttpStatusCode.NotFound) { return null; }
                throw e;
            }
        }
    }
}
