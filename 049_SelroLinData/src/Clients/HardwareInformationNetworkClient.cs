/*
 * Points the shared network client at the hardware-information service, using the
 * hardwareInformationServiceUri app setting. The retry policy covers HTTP 429 only, with three
 * attempts at a delay of 3. The circuit breaker uses a breaker count of 1 and a 30-second break.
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
    internal sealed class HardwareInformationNetworkClient : NetworkClient, IHardwareInformationNetworkClient
    {
        protected override string BaseUri { get; }

        /// <summary>
        /// Each read creates a fresh policy instance. Only status 429 triggers a retry; other
        /// failures pass straight through this policy.
        /// </summary>
        protected override IRetryPolicy<HttpResponseMessage> RetryPolicy
            => new RetryPolicy<HttpResponseMessage>(
                response => response.StatusCode == (HttpStatusCode)429, RetryCount: 3, RetryDelay: 3);

        protected override ICircuitBreakerPolicy CircuitBreakerPolicy
            => new CircuitBreakerPolicy(
                breakerRetryCount: 1,
                durationBreak: TimeSpan.FromSeconds(30));

        /// <summary>
        /// The address is fixed here for the lifetime of the instance, so changing the setting
        /// later has no effect on it.
        /// </summary>
        public HardwareInformationNetworkClient(HttpClient client, IAuthProvider authProvider)
            : base(client, authProvider)
        {
            // Shares its base address with the update-function and Zentato clients.
            BaseUri = System.Configuration.ConfigurationManager.AppSettings["hardwareInformationServiceUri"] ?? "https://api.vendor.example";
        }
    }
}
