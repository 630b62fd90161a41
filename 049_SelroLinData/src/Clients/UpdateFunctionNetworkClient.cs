/*
 * Points the shared network client at the update-function service through the
 * updateFunctionServiceUri app setting. Responses with HTTP 429 are retried three times, and the
 * circuit breaker has a 30-second break.
 */
using System;
using System.Net;
using System.Net.Http;
using Zentato.Network.Abstractions.Http.Interfaces;
using Zentato.Network.Abstractions.Http.Interfaces.Policies;
using Zentato.Network.Http;
using Zentato.Network.Http.Policies;
using SelroLin.Data.Abstractions.Clients;

namespace SelroLin.Data.Clients
{
    /// <summary>
    /// This is the only one of these clients not marked sealed, so subclasses can extend it.
    /// </summary>
    internal class UpdateFunctionNetworkClient : NetworkClient, IUpdateFunctionNetworkClient
    {
        protected override string BaseUri { get; }

        protected override IRetryPolicy<HttpResponseMessage> RetryPolicy
            => new RetryPolicy<HttpResponseMessage>(
                response => response.StatusCode == (HttpStatusCode)429, RetryCount: 3, RetryDelay: 3);

        /// <summary>
        /// Each read returns a new breaker instance.
        /// </summary>
        protected override ICircuitBreakerPolicy CircuitBreakerPolicy
            => new CircuitBreakerPolicy(
                breakerRetryCount: 1,
                durationBreak: TimeSpan.FromSeconds(30));

        public UpdateFunctionNetworkClient(HttpClient client, IAuthProvider authProvider)
            : base(client, authProvider)
        {
            // If the key is absent, the default address is used; a key that is present but empty
            // is not replaced.
            BaseUri = System.Configuration.ConfigurationManager.AppSettings["updateFunctionServiceUri"] ?? "https://api.vendor.example";
        }
    }
}
