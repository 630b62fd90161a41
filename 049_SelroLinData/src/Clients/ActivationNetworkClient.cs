/*
 * Points the shared network client at the activation service. The base address is read once, at
 * construction, from the activationApiServiceUri app setting. Responses with HTTP 429 (Too Many
 * Requests) are retried up to three times, and a circuit breaker is set with a 30-second break.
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
    internal sealed class ActivationNetworkClient : NetworkClient, IActivationNetworkClient
    {
        protected override string BaseUri { get; }

        /// <summary>
        /// This property is expression-bodied, so every read builds a new policy object.
        /// </summary>
        protected override IRetryPolicy<HttpResponseMessage> RetryPolicy
            => new RetryPolicy<HttpResponseMessage>(
                response => response.StatusCode == (HttpStatusCode)429, RetryCount: 3, RetryDelay: 3);

        protected override ICircuitBreakerPolicy CircuitBreakerPolicy
            => new CircuitBreakerPolicy(
                breakerRetryCount: 1,
                durationBreak: TimeSpan.FromSeconds(30));

        public ActivationNetworkClient(HttpClient client, IAuthProvider authProvider)
            : base(client, authProvider)
        {
            // The fallback applies only when the key is missing, because the indexer then returns
            // null; an empty setting is kept as an empty address.
            BaseUri = System.Configuration.ConfigurationManager.AppSettings["activationApiServiceUri"] ?? "https://svc.vendor.example/services/ActivationService";
        }
    }
}
