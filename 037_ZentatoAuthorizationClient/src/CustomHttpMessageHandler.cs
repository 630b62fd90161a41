namespace Zentato.AuthorizationClient
{
    using System.Net;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The http message handler that answers requests to the public login instance locally.
    /// </summary>
    internal class CustomHttpMessageHandler : DelegatingHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomHttpMessageHandler"/> class.
        /// </summary>
        public CustomHttpMessageHandler()
            : base(new HttpClientHandler())
        {
        }

        /// <summary>
        /// Sends the http request.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// The <see cref="HttpResponseMessage"/>.
        /// </returns>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Any request whose URI text contains this host gets a local 400 reply and never
            // reaches the network. The match is a substring test, so that text anywhere in the
            // URI, even in a query value, triggers it.
            if (request.RequestUri.OriginalString.Contains("login.microsoftonline.com"))
            {
                // The body uses the JSON error shape that the library expects, with error
                // "invalid_instance", so the library treats the reply as a rejected authority.
                var response = new HttpResponseMessage
                {
                    StatusCode = HttpStatusCode.BadRequest,
                    Content = new StringContent("{\"error\":\"invalid_instance\",\"error_description\":\"AADSTS50049: Unknown or invalid instance\"}")
                };

                // All other requests go to the inner HttpClientHandler unchanged.
                return await Task.FromResult(response).ConfigureAwait(false);
            }

            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }
    }
}
