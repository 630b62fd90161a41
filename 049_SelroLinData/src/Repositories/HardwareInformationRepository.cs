using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Exceptions;
using SelroLin.Data.Resources;
using SelroLin.Model.HardwareInformation.Entities;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    /// <summary>
    /// Sends the machine's extended hardware information; a non-success status becomes a
    /// RemoteRequestException (the service logs it).
    /// </summary>
    internal sealed class HardwareInformationRepository(IHardwareInformationNetworkClient hardwareInformationNetworkClient, IJsonSerializer jsonSerializer) : IHardwareInformationRepository
    {
        public async Task PostExtendedHardwareInformationAsync(SaveHardwareInformationRequest extendedHardwareInfo)
        {
            var response = await hardwareInformationNetworkClient.SendRequestAsync(new PostResource("v1/HardwareInformation/Extended", extendedHardwareInfo, jsonSerializer));

            if (!response.IsSuccessStatusCode)
                throw new RemoteRequestException(response.StatusCode, "Error posting extended hardware information");
        }
    }
}
