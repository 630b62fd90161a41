using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Zentato.Network.Http;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Exceptions;
using Zentato.Publisher.Data.Resources;

namespace Zentato.Publisher.Data.Repositories
{
    internal abstract class Repository
    {
        protected readonly IJsonSerializer _jsonSerializer;

        protected Repository(IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
        }

        /// <summary>The answer's JSON as T; NotFound gives default, any other failure throws RemoteRequestException.</summary>
        internal async Task<T> SendAsync<T>(NetworkClient client, HttpMethod method, string path, object body = null)
        {
            var response = await client.SendRequestAsync(new Resource(method, path, body, _jsonSerializer));
            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return default;
            }

            if (!response.IsSuccessStatusCode)
            {
                throw new RemoteRequestException(response.StatusCode, $"Error on {method} {path}");
            }

            return _jsonSerializer.Deserialize<T>(await response.Content.ReadAsStringAsync());
        }

        protected static string Query(object value) => Uri.EscapeDataString(value?.ToString() ?? string.Empty);
    }
}
