/*
 * Sends an update authentication request for a serial number and reports the outcome as an
 * OperationResult holding a flag, a status code and the body.
 */
using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Resources;
using SelroLin.Model.Results.Entities;
using Serilog;
using SelroLin.Model.Results.DTOs;
using System;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    internal sealed class ValidationRepository : IValidationRepository
    {
        #region Props

        private readonly IUpdateFunctionNetworkClient _updateFunctionNetworkClient;
        private readonly IJsonSerializer _jsonSerializer;

        #endregion Props

        #region Constructors

        public ValidationRepository(IUpdateFunctionNetworkClient updateFunctionNetworkClient,
                                    IJsonSerializer jsonSerializer)
        {
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
            _jsonSerializer = jsonSerializer;
        }

        #endregion Constructors

        #region Methods

        public async Task<OperationResult?> PostUpdateAuthenticateAsync(string serialNumber)
        {
            try
            {
                PostUpdateAuthenticateResource resource = new PostUpdateAuthenticateResource(new UpdateValidationRequest(serialNumber), _jsonSerializer);

                var response = await _updateFunctionNetworkClient.SendRequestAsync(resource);

                // The flag here means a response arrived, not that authentication passed: a 401
                // reply gives (true, 401, body), so callers must check the status code.
                return new OperationResult(true, (int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error posting update authentication request");
                // Any exception, such as a network failure, is returned as (false, 500, null)
                // instead of being thrown; a false flag with 500 means no response arrived, while
                // a true flag with 500 came from the server.
                return new OperationResult(false, 500, null);
            }
        }

        #endregion Methods
    }
}
