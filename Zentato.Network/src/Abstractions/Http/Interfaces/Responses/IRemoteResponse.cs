using System.Net;
using System.Net.Http;

namespace Zentato.Network.Abstractions.Http.Interfaces.Responses
{
    /// <summary>
    /// The answer of a request sent by a NetworkClient: its status and its body.
    /// </summary>
    public interface IRemoteResponse
    {
        HttpStatusCode StatusCode { get; }
        bool IsSuccessStatusCode { get; }
        HttpContent Content { get; }
    }
}
