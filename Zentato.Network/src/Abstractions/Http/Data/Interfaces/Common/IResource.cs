using System.Net.Http;

namespace Zentato.Network.Abstractions.Http.Data.Interfaces.Common
{
    /// <summary>
    /// One request of a NetworkClient: its method, its path (with query) relative to the client's
    /// BaseUri, and its body (null when it has none). The body is built anew on each read, so a
    /// retried request sends it again.
    /// </summary>
    public interface IResource
    {
        HttpMethod Method { get; }
        string Path { get; }
        HttpContent Content { get; }
    }
}
