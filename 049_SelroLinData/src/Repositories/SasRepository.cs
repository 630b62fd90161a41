/*
 * Requests a read token for a named storage container and maps the JSON reply to a
 * SharedAccessSignature entity. A 404 becomes null, and other errors are logged and rethrown.
 */
using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Extensions;
using SelroLin.Data.Resources;
using SelroLin.Model.SharedAccessSignature.DTOs;
using SelroLin.Model.SharedAccessSignature.Entities;
using Serilog;
using System;
using System.Net;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    internal sealed class SasRepository : ISasRepository
    {
        private readonly IUpdateFunctionNetworkClient _updateFunctionNetworkClient;
        private readonly IJsonSerializer _jsonSerializer;

        public SasRepository(IUpdateFunctionNetworkClient updateFunctionNetworkClient, IJsonSerializer jsonSerializer)
        {
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
            _jsonSerializer = jsonSerializer;
        }

        public async Task<SharedAccessSignature> GetReadContainerTokenAsync(string containerName, string serialNumber)
        {
            try
            {
                GetReadContainerSasTokenResource resource = new GetReadContainerSasTokenResource(containerName, serialNumber);

                var response = await _updateFunctionNetworkClient.SendRequestAsync(resource);

                // A 404 means there is no token for this container and returns null; no other
                // status is checked, so a 500 body, for example, is still deserialized and mapped.
                if (response.StatusCode is HttpStatusCode.NotFound)
                    return null;

                string responseContent = await response.Content.ReadAsStringAsync();

                SharedAccessSignatureResponse sharedAccessSignatureResponse = _jsonSerializer.Deserialize<SharedAccessSignatureResponse>(responseContent);

                // If the serializer returns null, the mapper passes null through, so callers can
                // receive null here as well as on a 404.
                return sharedAccessSignatureResponse.MapToEntity();
            }
            catch (Exception exception)
            {
                // The container name is logged but the serial number is not; the exception is
                // rethrown unchanged.
                Log.Error(exception, $"Error getting read token for container {containerName}");
                throw;
            }
        }
    }
}
