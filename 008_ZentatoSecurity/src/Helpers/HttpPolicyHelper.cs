using Polly;
using Polly.Retry;
using Polly.Timeout;
using Polly.Wrap;
using System;

namespace Zentato.Security.Helpers
{
    internal static class HttpPolicyHelper
    {
        /// <summary>
        /// Creates a policy wrap for handling timeouts and retries asynchronously.
        /// </summary>
        /// <param name="timeoutBudget">The timeout budget in seconds.</param>
        /// <returns>A policy wrap for handling timeouts and retries asynchronously.</returns>
        internal static AsyncPolicyWrap GetTimeoutPolicyAsync(int timeoutBudget)
        {
            // The timeout is outermost, so it caps all retries together at timeoutBudget seconds.
            // Pessimistic mode abandons delegates that ignore cancellation.
            AsyncTimeoutPolicy timeoutPolicy = Policy.TimeoutAsync(timeoutBudget, TimeoutStrategy.Pessimistic);

            // Retries every exception forever, three seconds apart; only the timeout stops it.
            var retryPolicy = Policy.Handle<Exception>()
                .WaitAndRetryForeverAsync(i => TimeSpan.FromSeconds(3));

            return timeoutPolicy.WrapAsync(retryPolicy);
        }
    }
}
