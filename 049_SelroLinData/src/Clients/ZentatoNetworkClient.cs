/*
 * Points the shared network client at the Zentato API, using the zentatoApiServiceUri app setting.
 * Requests answered with 429 are retried three times. A circuit breaker with a 30-second break
 * also applies.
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
    internal sealed class ZentatoNetworkClient : NetworkClient, IZentatoNetworkClient
    {
        protected override string BaseUri { get; }

        /// <summary>
        /// A new policy is built on each read. Only a status code of 429 counts as retryable.
        /// </summary>
        protected override IRetryPolicy<HttpResponseMessage> RetryPolicy
            => new RetryPolicy<HttpResponseMessage>(
                response => response.StatusCode == (HttpStatusCode)429, RetryCount: 3, RetryDelay: 3);

        protected override ICircuitBreakerPolicy CircuitBreakerPolicy
            => new CircuitBreakerPolicy(
                breakerRetryCount: 1,
                durationBreak: TimeSpan.FromSeconds(30));

        public ZentatoNetworkClient(HttpClient client, IAuthProvider authProvider)
            : base(client, authProvider)
        {
            // The null-coalescing fallback covers only a missing key; an empty value stays empty.
            BaseUri = System.Configuration.ConfigurationManager.AppSettings["zentatoApiServiceUri"] ?? "https://api.vendor.example";
        }
    }
}
