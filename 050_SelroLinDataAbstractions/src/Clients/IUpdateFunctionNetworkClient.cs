using System.Threading.Tasks;
using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;
using Zentato.Network.Abstractions.Http.Interfaces.Responses;

namespace SelroLin.Data.Abstractions.Clients
{
    /// <summary>
    /// Sends requests to the update service (publications, servers, SAS tokens, updates, authentication, logs).
    /// </summary>
    public interface IUpdateFunctionNetworkClient
    {
        Task<IRemoteResponse> SendRequestAsync(IResource resource);
    }
}
