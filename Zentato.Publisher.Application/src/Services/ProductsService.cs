using System.Linq;
using System.Threading.Tasks;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Model.Products.Entities;

namespace Zentato.Publisher.Application.Services
{
    internal sealed class ProductsService : IProductsService
    {
        private readonly IProductsRepository _productsRepository;

        public ProductsService(IProductsRepository productsRepository)
        {
            _productsRepository = productsRepository;
        }

        public async Task<LicenseProduct> GetLicenseProductAsync(string libraryId, int? productId)
        {
            var products = await _productsRepository.GetLicenseProductAsync(libraryId);

            return products?.FirstOrDefault(p => productId == null || productId == 0 || p.Id == productId)
                ?? throw new CustomException("LicenseProductNotFound");
        }
    }
}
