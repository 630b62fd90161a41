/*
 * Builds Polly policies in async and sync form that retry any exception every 3 seconds for as
 * long as a total time budget in seconds allows.
 */
using Polly;
using Polly.Timeout;
using Polly.Wrap;
using System;

namespace Zentato.Publication.Helpers
{
    public static class HttpPolicyHelper
    {
        public static AsyncPolicyWrap GetTimeoutPolicyAsync(int timeoutBudget)
        {
            // The timeout is pessimistic, so it ends the wait even if the delegate ignores
            // cancellation.
            var timeoutPolicy = Policy.TimeoutAsync(timeoutBudget, TimeoutStrategy.Pessimistic);
            var waitAndRetryForeverPolicy = Policy
              .Handle<Exception>()
              .WaitAndRetryForeverAsync(i => TimeSpan.FromSeconds(3));

            // The timeout wraps the retry loop, so it limits all attempts together; endless
            // retries stop only when the budget runs out.
            return timeoutPolicy.WrapAsync(waitAndRetryForeverPolicy);
        }

        public static PolicyWrap GetTimeoutPolicy(int timeoutBudget)
        {
            var timeoutPolicy = Policy.Timeout(timeoutBudget, TimeoutStrategy.Pessimistic);
            var waitAndRetryForeverPolicy = Policy
              .Handle<Exception>()
              .WaitAndRetryForever(i => TimeSpan.FromSeconds(3));

            return timeoutPolicy.Wrap(waitAndRetryForeverPolicy);
        }
    }
}
