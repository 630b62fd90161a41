using System.Net.Http;
using System.Text;
using Zentato.Network.Abstractions.Http.Data.Interfaces.GET;
using Zentato.Network.Abstractions.Http.Data.Interfaces.POST;
using Zentato.Publisher.Data.Abstractions.Serializers;

namespace Zentato.Publisher.Data.Resources
{
    /// <summary>One request of a repository: its method, its path under the client's address (query included) and its JSON body.</summary>
    internal sealed class Resource : IGetResource, IPostResource
    {
        private readonly object _body;
        private readonly IJsonSerializer _jsonSerializer;

        public HttpMethod Method { get; }

        public string Path { get; }

        public HttpContent Content => _body == null ? null : new StringContent(_jsonSerializer.Serialize(_body), Encoding.UTF8, "application/json");

        public Resource(HttpMethod method, string path, object body = null, IJsonSerializer jsonSerializer = null)
        {
            Method = method;
            Path = path;
            _body = body;
            _jsonSerializer = jsonSerializer;
        }
    }
}
