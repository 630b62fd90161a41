using System;
using System.Net.Http;
using System.Threading.Tasks;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Data.Resources;
using Zentato.Publisher.Model.Results.DTOs;
using Zentato.Publisher.Model.Results.Entities;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class ValidationRepository : Repository, IValidationRepository
    {
        private readonly UpdateFunctionNetworkClient _updateFunctionNetworkClient;

        public ValidationRepository(UpdateFunctionNetworkClient updateFunctionNetworkClient, IJsonSerializer jsonSerializer) : base(jsonSerializer)
        {
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
        }

        /// <summary>Any answer is passed on with its status and body; only a failed call gives 500.</summary>
        public async Task<OperationResult> PostPublisherAuthenticateAsync(string serialNumber, int? componentId = null, int? productId = null)
        {
            try
            {
                var request = new PublisherValidationRequest(serialNumber, componentId?.ToString(), productId?.ToString());
                var response = await _updateFunctionNetworkClient.SendRequestAsync(new Resource(HttpMethod.Post, "v1/VendorUpdate/Publisher/Authenticate", request, _jsonSerializer));
                return new OperationResult(true, (int)response.StatusCode, await response.Content.ReadAsStringAsync());
            }
            catch (Exception)
            {
                return new OperationResult(false, 500, null);
            }
        }
    }
}
