using System;
using System.Threading.Tasks;
using Polly;
using Zentato.Network.Abstractions.Http.Interfaces.Policies;

namespace Zentato.Network.Http.Policies
{
    /// <summary>
    /// Retries a call whose result matches the predicate, RetryCount times, RetryDelay seconds apart.
    /// </summary>
    public class RetryPolicy<T> : IRetryPolicy<T>
    {
        private readonly Polly.Retry.AsyncRetryPolicy<T> _policy;

        public RetryPolicy(Func<T, bool> predicate, int RetryCount, int RetryDelay)
        {
            _policy = Policy.HandleResult(predicate).WaitAndRetryAsync(RetryCount, _ => TimeSpan.FromSeconds(RetryDelay));
        }

        public Task<T> ExecuteAsync(Func<Task<T>> action) => _policy.ExecuteAsync(action);
    }
}
