using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Resources;
using SelroLin.Model.Results.DTOs;
using SelroLin.Model.Results.Entities;
using Serilog;
using System;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    /// <summary>
    /// Tells the activation service that a serial number's activation is released. Like
    /// ValidationRepository, any answer is passed on; only an exception gives success false.
    /// </summary>
    internal sealed class DeactivationRepository(IActivationNetworkClient activationNetworkClient, IJsonSerializer jsonSerializer) : IDeactivationRepository
    {
        public async Task<OperationResult> PostDeactivateZentatoAsync(string serialNumber, string activationCode)
        {
            try
            {
                var response = await activationNetworkClient.SendRequestAsync(new PostResource("Deactivations", new DeactivationValidationRequest(serialNumber, activationCode), jsonSerializer));

                return new OperationResult(response.IsSuccessStatusCode, (int)response.StatusCode, await response.Content.ReadAsStringAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error deactivating serial number {SerialNumber} on the server", serialNumber);
                return new OperationResult(false, 500, null);
            }
        }
    }
}
