using System.Threading.Tasks;
using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;
using Zentato.Network.Abstractions.Http.Interfaces.Responses;

namespace SelroLin.Data.Abstractions.Clients
{
    /// <summary>
    /// Sends requests to the hardware information service.
    /// </summary>
    public interface IHardwareInformationNetworkClient
    {
        Task<IRemoteResponse> SendRequestAsync(IResource resource);
    }
}
