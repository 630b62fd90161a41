using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Products.DTOs;
using Zentato.Publisher.Model.Products.Entities;
using Zentato.Publisher.Model.Publications.DTOs.Responses;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class ProductsRepository : Repository, IProductsRepository
    {
        private readonly ZentatoNetworkClient _zentatoNetworkClient;
        private readonly PublicationsNetworkClient _publicationsNetworkClient;
        private readonly UpdateFunctionNetworkClient _updateFunctionNetworkClient;

        public ProductsRepository(ZentatoNetworkClient zentatoNetworkClient, PublicationsNetworkClient publicationsNetworkClient, UpdateFunctionNetworkClient updateFunctionNetworkClient, IJsonSerializer jsonSerializer)
            : base(jsonSerializer)
        {
            _zentatoNetworkClient = zentatoNetworkClient;
            _publicationsNetworkClient = publicationsNetworkClient;
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
        }

        public async Task<LicenseProduct> GetLicenseProductAsync(int productId)
        {
            var product = await SendAsync<ProductGetResponse>(_zentatoNetworkClient, HttpMethod.Get, $"v1/LicenseProducts/{productId}");
            return product == null ? null : new LicenseProduct(product);
        }

        /// <summary>The products of the library.</summary>
        public async Task<IEnumerable<LicenseProduct>> GetLicenseProductAsync(string libraryId)
        {
            var products = await SendAsync<List<ProductGetResponse>>(_zentatoNetworkClient, HttpMethod.Get, $"v1/LicenseProducts?Library={Query(libraryId)}");
            return products?.Select(p => new LicenseProduct(p)).ToList();
        }

        public async Task<List<LicenseProduct>> GetLicenseProductsAsync(IEnumerable<int> productIds)
        {
            var products = new List<LicenseProduct>();
            foreach (var productId in productIds)
            {
                products.Add(await GetLicenseProductAsync(productId));
            }

            return products;
        }

        public Task<ProductRelatedComponent> GetProductRelatedComponentAsync(string serialNumber, int productId) =>
            ComponentsRepository.GetProductRelatedComponentAsync(this, _updateFunctionNetworkClient, serialNumber, productId);

        public async Task<int> GetComponentPublicationsCountAsync(int componentId)
        {
            var publications = await SendAsync<List<PublicationGetResponse>>(_publicationsNetworkClient, HttpMethod.Get, $"PublicationsService/Publications?ComponentId={componentId}");
            return publications?.Count ?? 0;
        }
    }
}
