/*
 * Sets up the HTTP client for the publications API on top of NetworkClient. It supplies the base
 * address, a retry rule and a circuit breaker.
 */
using System.Net;
using Zentato.Network.Abstractions.Http.Interfaces.Policies;
using Zentato.Network.Http.Policies;
using SelroLin.Data.Abstractions.Clients;
using Zentato.Network.Http;
using System;
using System.Net.Http;
using Zentato.Network.Abstractions.Http.Interfaces;

namespace SelroLin.Data.Clients;

internal class PublicationsNetworkClient(HttpClient client, IAuthProvider authProvider) : NetworkClient(client, authProvider), IPublicationsNetworkClient
{
    /// <summary>
    /// Read from app settings once per instance. If the publicationsApiServiceUri key is missing,
    /// the fixed address is used instead.
    /// </summary>
    protected override string BaseUri { get; } = System.Configuration.ConfigurationManager.AppSettings["publicationsApiServiceUri"] ?? "https://api.updates.example";

    /// <summary>
    /// Because this is expression-bodied, each access builds a new policy. Only responses with
    /// status 429 trigger a retry.
    /// </summary>
    protected override IRetryPolicy<HttpResponseMessage> RetryPolicy => new RetryPolicy<HttpResponseMessage>(response => response.StatusCode == (HttpStatusCode)429, 3, 3);

    protected override ICircuitBreakerPolicy CircuitBreakerPolicy => new CircuitBreakerPolicy(1, TimeSpan.FromSeconds(30));
}
