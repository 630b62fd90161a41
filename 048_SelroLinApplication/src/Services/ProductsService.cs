/*
 * Product and license lookups delegated to the products repository. GetLicenseAsync logs any
 * failure and wraps it as CustomException with LicenseErrors.UnableToGetLicenses. The other two
 * methods let repository errors propagate unchanged.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Exceptions;
using SelroLin.Application.Exceptions.Errors;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.Products.Entities;
using SelroLin.Model.Licenses.Entities;
using Serilog;
using System.Threading.Tasks;
using System;

namespace SelroLin.Application.Services
{
    internal sealed class ProductsService : IProductsService
    {
        private readonly IProductsRepository _productsRepository;

        public ProductsService(IProductsRepository productsRepository)
        {
            _productsRepository = productsRepository;
        }

        public async Task<License> GetLicenseAsync(string serialNumber)
        {
            try
            {
                return await _productsRepository.GetLicenseAsync(serialNumber);
            }
            catch (Exception e)
            {
                Log.Error(e, "Error getting license information");
                throw new CustomException<LicenseErrors>(LicenseErrors.UnableToGetLicenses, e);
            }
        }

        public async Task<LicenseProduct> GetProductAsync(int productId)
        {
            // The ?. covers a null repository result and FirstOrDefault covers an empty one; both
            // give null. When several products come back, only the first is used.
            LicenseProduct product = (await this._productsRepository.GetProductAsync(productId))?.FirstOrDefault();

            if (product == null)
            {
                return null;
            }

            return product;
        }

        public async Task<LicenseProduct> GetLicenseProductLinkedToLibraryIdAsync(string libraryId)
        {
            return await _productsRepository.GetProductLinkedToLibraryIdAsync(libraryId);
        }
    }
}
