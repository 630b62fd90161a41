using System.Threading.Tasks;
using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;
using Zentato.Network.Abstractions.Http.Interfaces.Responses;

namespace SelroLin.Data.Abstractions.Clients
{
    /// <summary>
    /// Sends requests to the activation service (licence validation, deactivation).
    /// </summary>
    public interface IActivationNetworkClient
    {
        Task<IRemoteResponse> SendRequestAsync(IResource resource);
    }
}
