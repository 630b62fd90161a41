namespace Zentato.AuthorizationClient
{
    using System.Net.Http;

    using Microsoft.IdentityModel.Clients.ActiveDirectory;

    /// <summary>
    /// The http client factory.
    /// </summary>
    internal class HttpClientFactory : IHttpClientFactory
    {
        /// <summary>
        /// The http client.
        /// </summary>
        private static HttpClient _httpClient;

        /// <summary>
        /// Gets the http client.
        /// </summary>
        /// <returns>
        /// The <see cref="HttpClient"/>.
        /// </returns>
        public HttpClient GetHttpClient()
        {
            // A single client is kept in a static field and shared by all factory instances. The
            // first call creates it.
            if (_httpClient == null)
            {
                _httpClient = new HttpClient(new CustomHttpMessageHandler());
            }

            return _httpClient;
        }
    }
}
