using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Model.Components.DTOs.Responses;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Products.DTOs;
using Zentato.Publisher.Model.Publications.DTOs.Responses;
using Zentato.Publisher.Model.Publications.Entities;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class ComponentsRepository : Repository, IComponentsRepository
    {
        private readonly PublicationsNetworkClient _publicationsNetworkClient;
        private readonly UpdateFunctionNetworkClient _updateFunctionNetworkClient;

        public ComponentsRepository(PublicationsNetworkClient publicationsNetworkClient, UpdateFunctionNetworkClient updateFunctionNetworkClient, IJsonSerializer jsonSerializer)
            : base(jsonSerializer)
        {
            _publicationsNetworkClient = publicationsNetworkClient;
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
        }

        public async Task<IEnumerable<Component>> GetComponentsAsync()
        {
            var components = await SendAsync<List<ComponentGetResponse>>(_publicationsNetworkClient, HttpMethod.Get, "PublicationsService/Components");
            return components?.Select(c => new Component(c)).ToList();
        }

        public Task<ProductRelatedComponent> GetComponentAsync(string serialNumber, int productId) =>
            GetProductRelatedComponentAsync(this, _updateFunctionNetworkClient, serialNumber, productId);

        public async Task<Component> GetComponentAsync(int componentId)
        {
            var component = await SendAsync<ComponentGetResponse>(_publicationsNetworkClient, HttpMethod.Get, $"PublicationsService/Components/{componentId}");
            return component == null ? null : new Component(component);
        }

        public async Task<ComponentType> GetComponentTypeAsync(int componentId)
        {
            var componentType = await SendAsync<ComponentTypeGetResponse>(_publicationsNetworkClient, HttpMethod.Get, $"PublicationsService/Components/{componentId}/ComponentType");
            return componentType == null ? null : new ComponentType(componentType);
        }

        public async Task<List<PublicationsComponentsCompatibilities>> GetCompatibleComponentsAsync(int publicationId)
        {
            var compatibilities = await SendAsync<List<PublicationsComponentsCompatibilitiesGetResponse>>(_publicationsNetworkClient, HttpMethod.Get,
                $"PublicationsService/PublicationsComponentsCompatibilities?PublicationId={publicationId}");
            return compatibilities?.Select(c => new PublicationsComponentsCompatibilities(c.CompatibleComponentId, c.CompatibilityVersion, c.PublicationId)).ToList();
        }

        /// <summary>The component that the serial number publishes for the product (also asked by the products and publications repositories).</summary>
        internal static async Task<ProductRelatedComponent> GetProductRelatedComponentAsync(Repository repository, UpdateFunctionNetworkClient client, string serialNumber, int productId)
        {
            var component = await repository.SendAsync<ProductRelatedComponentGetResponse>(client, HttpMethod.Get,
                $"v1/VendorUpdate/GetProductRelatedComponent?serialNumber={Query(serialNumber)}&productId={productId}");
            return component == null ? null : new ProductRelatedComponent(component.Name, component.FriendlyName, component.ComponentId, component.ComponentType, component.ComponentTypeId);
        }
    }
}
