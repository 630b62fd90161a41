using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using Zentato.Network.Abstractions.Http.Interfaces;
using Zentato.Network.Abstractions.Http.Interfaces.Policies;
using Zentato.Network.Http;
using Zentato.Network.Http.Policies;
using Zentato.Publisher.Data.Abstractions.Defaults;

namespace Zentato.Publisher.Data.Clients
{
    /// <summary>
    /// A client of one of the publisher's services: its address is the appSettings key's value, the
    /// default address of 044 when the key is missing. 429 is retried 3 times, 3 s apart; after a
    /// failure, calls stop for 30 s.
    /// </summary>
    internal abstract class PublisherNetworkClient : NetworkClient
    {
        protected override string BaseUri { get; }

        protected override IRetryPolicy<HttpResponseMessage> RetryPolicy
            => new RetryPolicy<HttpResponseMessage>(response => response.StatusCode == (HttpStatusCode)429, RetryCount: 3, RetryDelay: 3);

        protected override ICircuitBreakerPolicy CircuitBreakerPolicy
            => new CircuitBreakerPolicy(breakerRetryCount: 1, durationBreak: TimeSpan.FromSeconds(30));

        protected PublisherNetworkClient(HttpClient client, IAuthProvider authProvider, string settingKey, string defaultUri)
            : base(client, authProvider)
        {
            BaseUri = ConfigurationManager.AppSettings[settingKey] ?? defaultUri;
        }
    }

    internal sealed class ZentatoNetworkClient(HttpClient client, IAuthProvider authProvider)
        : PublisherNetworkClient(client, authProvider, "publisherZentatoApiService", ZentatoPublisherInternalDefaults.ZentatoApiServiceUri);

    internal sealed class PublicationsNetworkClient(HttpClient client, IAuthProvider authProvider)
        : PublisherNetworkClient(client, authProvider, "publisherPublicationsApiService", ZentatoPublisherInternalDefaults.PublicationsApiServiceUri);

    internal sealed class UpdateFunctionNetworkClient(HttpClient client, IAuthProvider authProvider)
        : PublisherNetworkClient(client, authProvider, "publisherUpdateFunctionService", ZentatoPublisherInternalDefaults.UpdateFunctionServiceUri);

    internal sealed class CalendarNetworkClient(HttpClient client, IAuthProvider authProvider)
        : PublisherNetworkClient(client, authProvider, "publisherCalendarFunctionService", ZentatoPublisherInternalDefaults.CalendarFunctionServiceUri);
}
