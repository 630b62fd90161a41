using System;
using System.Net.Http;
using System.Threading.Tasks;
using Polly;
using Zentato.Network.Abstractions.Http.Interfaces.Policies;

namespace Zentato.Network.Http.Policies
{
    /// <summary>
    /// Opens after breakerRetryCount failed requests and refuses calls for durationBreak.
    /// </summary>
    public class CircuitBreakerPolicy : ICircuitBreakerPolicy
    {
        private readonly Polly.CircuitBreaker.AsyncCircuitBreakerPolicy _policy;

        public CircuitBreakerPolicy(int breakerRetryCount, TimeSpan durationBreak)
        {
            _policy = Policy.Handle<HttpRequestException>().CircuitBreakerAsync(breakerRetryCount, durationBreak);
        }

        public Task<T> ExecuteAsync<T>(Func<Task<T>> action) => _policy.ExecuteAsync(action);
    }
}
