using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Exceptions;
using SelroLin.Data.Resources;
using SelroLin.Model.Licenses.DTOs;
using SelroLin.Model.Licenses.Entities;
using SelroLin.Model.Products.DTOs;
using SelroLin.Model.Products.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    /// <summary>
    /// Products and licences of the Zentato API. A non-success status becomes a RemoteRequestException.
    /// </summary>
    internal sealed class ProductsRepository(IZentatoNetworkClient zentatoNetworkClient, IJsonSerializer jsonSerializer) : IProductsRepository
    {
        public async Task<List<LicenseProduct>> GetProductAsync(int erpProductId)
            => (await GetAsync<List<ProductGetResponse>>($"v1/Products?Id={erpProductId}")).Select(p => new LicenseProduct(p)).ToList();

        public async Task<LicenseProduct> GetProductLinkedToLibraryIdAsync(string libraryId)
            => (await GetAsync<List<ProductGetResponse>>($"v1/Products?Library={System.Uri.EscapeDataString(libraryId)}")).Select(p => new LicenseProduct(p)).FirstOrDefault();

        public async Task PutLicenseLastUpdateAsync(string serialNumber)
        {
            var response = await zentatoNetworkClient.SendRequestAsync(new PostResource("v1/Licenses/LastUpdate", new LicensePutRequest { SerialNumber = serialNumber }, jsonSerializer, HttpMethod.Put));

            if (!response.IsSuccessStatusCode)
                throw new RemoteRequestException(response.StatusCode, "Error updating the license's last update");
        }

        public async Task<License> GetLicenseAsync(string serialNumber)
            => (await GetAsync<List<LicenseGetResponse>>($"v1/Licenses?SerialNumber={System.Uri.EscapeDataString(serialNumber)}")).Select(l => new License(l)).FirstOrDefault();

        private async Task<T> GetAsync<T>(string path)
        {
            var response = await zentatoNetworkClient.SendRequestAsync(new GetResource(path));

            if (!response.IsSuccessStatusCode)
                throw new RemoteRequestException(response.StatusCode, "Error getting " + path);

            return jsonSerializer.Deserialize<T>(await response.Content.ReadAsStringAsync());
        }
    }
}
