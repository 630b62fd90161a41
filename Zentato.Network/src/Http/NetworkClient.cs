using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Zentato.Network.Abstractions.Http.Data.Interfaces.Common;
using Zentato.Network.Abstractions.Http.Interfaces;
using Zentato.Network.Abstractions.Http.Interfaces.Policies;
using Zentato.Network.Abstractions.Http.Interfaces.Responses;

namespace Zentato.Network.Http
{
    /// <summary>
    /// Base of the API clients: sends a resource to BaseUri with the auth provider's Authorization
    /// header, inside the circuit breaker and the retry policy of the client.
    /// </summary>
    public abstract class NetworkClient
    {
        private readonly HttpClient _client;
        private readonly IAuthProvider _authProvider;

        protected abstract string BaseUri { get; }
        protected abstract IRetryPolicy<HttpResponseMessage> RetryPolicy { get; }
        protected abstract ICircuitBreakerPolicy CircuitBreakerPolicy { get; }

        protected NetworkClient(HttpClient client, IAuthProvider authProvider)
        {
            _client = client;
            _authProvider = authProvider;
        }

        public async Task<IRemoteResponse> SendRequestAsync(IResource resource)
        {
            IRetryPolicy<HttpResponseMessage> retryPolicy = RetryPolicy;
            Uri uri = new Uri(BaseUri.TrimEnd('/') + "/" + resource.Path.TrimStart('/'));

            HttpResponseMessage response = await CircuitBreakerPolicy.ExecuteAsync(() => retryPolicy.ExecuteAsync(() =>
            {
                HttpRequestMessage request = new HttpRequestMessage(resource.Method, uri) { Content = resource.Content };
                string parameter = _authProvider?.Parameter;
                if (!string.IsNullOrEmpty(parameter))
                    request.Headers.Authorization = new AuthenticationHeaderValue(_authProvider.Scheme, parameter);
                return _client.SendAsync(request);
            }));

            return new RemoteResponse(response);
        }

        private sealed class RemoteResponse(HttpResponseMessage response) : IRemoteResponse
        {
            public HttpStatusCode StatusCode => response.StatusCode;
            public bool IsSuccessStatusCode => response.IsSuccessStatusCode;
            public HttpContent Content => response.Content;
        }
    }
}
