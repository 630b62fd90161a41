using System.Threading.Tasks;
using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;
using Zentato.Network.Abstractions.Http.Interfaces.Responses;

namespace SelroLin.Data.Abstractions.Clients
{
    /// <summary>
    /// Sends requests to the Zentato API (products, licences, system plugins).
    /// </summary>
    public interface IZentatoNetworkClient
    {
        Task<IRemoteResponse> SendRequestAsync(IResource resource);
    }
}
