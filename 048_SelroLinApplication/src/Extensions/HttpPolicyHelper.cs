/*
 * Builds a Polly policy that retries any exception every 15 seconds without limit, inside a
 * pessimistic timeout of timeoutBudget seconds that caps all attempts together.
 */
using Polly;
using Polly.Wrap;
using Serilog;

namespace SelroLin.Application.Extensions;

public static class HttpPolicyHelper
{
    public static AsyncPolicyWrap GetTimeoutPolicyAsync(int timeoutBudget)
    {
        var timeoutPolicy = Policy.TimeoutAsync(timeoutBudget, Polly.Timeout.TimeoutStrategy.Pessimistic);

        var retryPolicy = Policy
                .Handle<Exception>()
                .WaitAndRetryForeverAsync(i => TimeSpan.FromSeconds(15));

        return timeoutPolicy.WrapAsync(retryPolicy);
    }
}
