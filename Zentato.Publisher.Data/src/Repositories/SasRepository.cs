using System.Net.Http;
using System.Threading.Tasks;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Model.SharedAccessSignature.DTOs;
using Zentato.Publisher.Model.SharedAccessSignature.Entities;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class SasRepository : Repository, ISasRepository
    {
        private readonly UpdateFunctionNetworkClient _updateFunctionNetworkClient;

        public SasRepository(UpdateFunctionNetworkClient updateFunctionNetworkClient, IJsonSerializer jsonSerializer) : base(jsonSerializer)
        {
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
        }

        public Task<SharedAccessSignature> GetPublisherWriteContainerSasTokenAsync(string containerName, string serialNumber, int componentId) =>
            GetAsync($"Containers/{containerName}/Publisher/WriteSAS", serialNumber, componentId);

        public Task<SharedAccessSignature> GetAddQueueTokenAsync(string queue, string serialNumber, int componentId) =>
            GetAsync($"Queues/{queue}/Publisher/AddQueueSAS", serialNumber, componentId);

        public Task<SharedAccessSignature> GetReadContainerTokenAsync(string containerName, string serialNumber, int componentId) =>
            GetAsync($"Containers/{containerName}/Publisher/ReadSAS", serialNumber, componentId);

        private async Task<SharedAccessSignature> GetAsync(string path, string serialNumber, int componentId)
        {
            var sas = await SendAsync<SharedAccessSignatureResponse>(_updateFunctionNetworkClient, HttpMethod.Get,
                $"v1/ProductUpdate/{path}?serialNumber={Query(serialNumber)}&componentId={componentId}");
            return sas == null ? null : new SharedAccessSignature(sas.SasToken, sas.ContainerUri, sas.ExpiresIn);
        }
    }
}
