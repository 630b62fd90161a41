using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Exceptions;
using SelroLin.Data.Extensions;
using SelroLin.Data.Resources;
using SelroLin.Model.Licenses.DTOs;
using SelroLin.Model.Licenses.Entities;
using SelroLin.Model.Results.DTOs;
using Serilog;
using System;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    /// <summary>
    /// Asks the activation service whether a serial number may use its product and library.
    /// </summary>
    internal sealed class LicenseRepository(IActivationNetworkClient activationNetworkClient, IJsonSerializer jsonSerializer) : ILicenseRepository
    {
        public async Task<LicenseValidation> GetLicenseValidationAsync(string serialNumber, string productCode, string libraryId)
        {
            try
            {
                var resource = new PostResource("LicenseValidation", new LicenseValidationRequest(serialNumber, productCode, libraryId), jsonSerializer);

                var response = await activationNetworkClient.SendRequestAsync(resource);

                if (!response.IsSuccessStatusCode)
                    throw new RemoteRequestException(response.StatusCode, "Error validating license");

                return jsonSerializer.Deserialize<LicenseValidationGetResponse>(await response.Content.ReadAsStringAsync()).MapToEntity();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error validating license of serial number {SerialNumber}", serialNumber);
                throw;
            }
        }
    }
}
