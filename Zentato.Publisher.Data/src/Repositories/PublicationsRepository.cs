using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Products.DTOs;
using Zentato.Publisher.Model.Products.Entities;
using Zentato.Publisher.Model.Publications.DTOs.Requests;
using Zentato.Publisher.Model.Publications.DTOs.Responses;
using Zentato.Publisher.Model.Publications.Entities;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class PublicationsRepository : Repository, IPublicationsRepository
    {
        private const string Publications = "PublicationsService/Publications";
        private readonly PublicationsNetworkClient _publicationsNetworkClient;
        private readonly UpdateFunctionNetworkClient _updateFunctionNetworkClient;

        public PublicationsRepository(PublicationsNetworkClient publicationsNetworkClient, UpdateFunctionNetworkClient updateFunctionNetworkClient, IJsonSerializer jsonSerializer)
            : base(jsonSerializer)
        {
            _publicationsNetworkClient = publicationsNetworkClient;
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
        }

        public async Task<Publication> GetPublicationAsync(int publicationId)
        {
            var publication = await SendAsync<PublicationGetResponse>(_publicationsNetworkClient, HttpMethod.Get, $"{Publications}/{publicationId}");
            return publication == null ? null : new Publication(publication);
        }

        public async Task<int> GetPublicationsCountByYearAsync(int comonentId, int year) =>
            (await GetPublicationsAsync($"ComponentId={comonentId}")).Count(p => p.PublicationDate.Year == year);

        public async Task<List<Publication>> GetActivePublicationsAsync(int componentId) =>
            await GetPublicationsAsync($"ComponentId={componentId}&Active=true");

        public async Task<bool> IsPublicationActiveForAllAsync(int publicationId) =>
            (await GetPublicationAsync(publicationId))?.Active ?? false;

        public async Task<List<ProductUseRight>> GetSystemPluginsAsync(string serialNumber, int componentId, int productId)
        {
            var plugins = await SendAsync<List<ProductUseRightGetResponse>>(_updateFunctionNetworkClient, HttpMethod.Get,
                $"v1/VendorUpdate/GetSystemPlugins?productId={productId}&serialNumber={Query(serialNumber)}&componentId={componentId}");
            return plugins?.Select(p => new ProductUseRight(p.Id, p.UseRightProductId, p.ProductId)).ToList();
        }

        public Task<ProductRelatedComponent> GetProductRelatedComponentByProductIdAsync(string serialNumber, int productId) =>
            ComponentsRepository.GetProductRelatedComponentAsync(this, _updateFunctionNetworkClient, serialNumber, productId);

        public Task<string> GetConfigContentAsync() =>
            SendAsync<string>(_publicationsNetworkClient, HttpMethod.Get, "PublicationsService/Publisher/Config");

        public async Task<int> PutPublicationAsync(string serialNumber, int componentId, int publicationId, Publication publication)
        {
            var answer = await SendAsync<JObject>(_publicationsNetworkClient, HttpMethod.Put,
                $"{Publications}/{publicationId}?serialNumber={Query(serialNumber)}&componentId={componentId}", new PublicationPutRequest(publication));
            return (int?)answer?["PublicationId"] ?? publicationId;
        }

        public async Task<int> PostPublicationAsync(string serialNumber, int componentId, Publication publication)
        {
            var answer = await SendAsync<JObject>(_publicationsNetworkClient, HttpMethod.Post,
                $"{Publications}?serialNumber={Query(serialNumber)}&componentId={componentId}", new PublicationPostRequest(publication));
            return (int)answer["PublicationId"];
        }

        public Task PostPublicationServerAsync(int publicationId, string serialNumber, int componentId) =>
            SendAsync<JObject>(_publicationsNetworkClient, HttpMethod.Post, "PublicationsService/PublicationServers", new PublicationServerStandardRequest(publicationId, serialNumber, componentId));

        public async Task PostPublicationLogsAsync(List<PublicationLog> logs)
        {
            foreach (var log in logs)
            {
                await SendAsync<JObject>(_publicationsNetworkClient, HttpMethod.Post, "PublicationsService/PublicationLogs", log);
            }
        }

        public Task DeleteInvalidPublicationAsync(string serialNumber, int componentId, int publicationId) =>
            SendAsync<JToken>(_publicationsNetworkClient, HttpMethod.Delete, $"{Publications}/{publicationId}?serialNumber={Query(serialNumber)}&componentId={componentId}");

        public Task PostCompatibleComponentsAsync(string serialNumber, int componentId, PublicationsComponentsCompatibilities publicationsComponentsCompatibilities) =>
            SendAsync<JObject>(_publicationsNetworkClient, HttpMethod.Post, "PublicationsService/PublicationsComponentsCompatibilities", publicationsComponentsCompatibilities);

        public Task PostPublicationsLibrariesAsync(PublicationLibrary library) =>
            SendAsync<JObject>(_publicationsNetworkClient, HttpMethod.Post, "PublicationsService/PublicationLibraries", new PublicationLibraryPostRequest(library));

        private async Task<List<Publication>> GetPublicationsAsync(string query)
        {
            var publications = await SendAsync<List<PublicationGetResponse>>(_publicationsNetworkClient, HttpMethod.Get, $"{Publications}?{query}");
            return publications?.Select(p => new Publication(p)).ToList() ?? new List<Publication>();
        }
    }
}
