using System;
using System.Net.Http;
using System.Text;
using SelroLin.Data.Abstractions.Serializers;
using Zentato.Network.Abstractions.Http.Data.Interfaces.GET;
using Zentato.Network.Abstractions.Http.Data.Interfaces.POST;

namespace SelroLin.Data.Resources
{
    /// <summary>
    /// A GET request of a path relative to the client's base address.
    /// </summary>
    internal class GetResource(string path) : IGetResource
    {
        public HttpMethod Method => HttpMethod.Get;
        public string Path { get; } = path;
        public HttpContent Content => null;

        protected static string Escape(object value) => Uri.EscapeDataString(Convert.ToString(value) ?? "");
    }

    /// <summary>
    /// A request that sends its body as JSON (POST unless another method is given).
    /// </summary>
    internal class PostResource(string path, object body, IJsonSerializer jsonSerializer, HttpMethod method = null) : IPostResource
    {
        public HttpMethod Method { get; } = method ?? HttpMethod.Post;
        public string Path { get; } = path;
        public HttpContent Content => new StringContent(jsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
    }
}
