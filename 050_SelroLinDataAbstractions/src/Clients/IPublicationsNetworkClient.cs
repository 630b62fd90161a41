using System.Threading.Tasks;
using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;
using Zentato.Network.Abstractions.Http.Interfaces.Responses;

namespace SelroLin.Data.Abstractions.Clients
{
    /// <summary>
    /// Sends requests to the publications API.
    /// </summary>
    public interface IPublicationsNetworkClient
    {
        Task<IRemoteResponse> SendRequestAsync(IResource resource);
    }
}
