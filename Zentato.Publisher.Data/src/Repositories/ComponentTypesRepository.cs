using System.Net.Http;
using System.Threading.Tasks;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Model.Components.DTOs.Responses;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class ComponentTypesRepository : Repository, IComponentTypesRepository
    {
        private readonly PublicationsNetworkClient _publicationsNetworkClient;

        public ComponentTypesRepository(PublicationsNetworkClient publicationsNetworkClient, IJsonSerializer jsonSerializer) : base(jsonSerializer)
        {
            _publicationsNetworkClient = publicationsNetworkClient;
        }

        public Task<ComponentTypeGetResponse> GetComponentTypeAsync(int componentId, string serialNumber = null) =>
            SendAsync<ComponentTypeGetResponse>(_publicationsNetworkClient, HttpMethod.Get,
                $"PublicationsService/Components/{componentId}/ComponentType" + (serialNumber == null ? "" : $"?serialNumber={Query(serialNumber)}"));
    }
}
