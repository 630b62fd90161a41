using System;

namespace RetryEngine
{
    /// <summary>
    /// Runs an action again when it throws TException, up to the given number of attempts; the
    /// exception of the last attempt reaches the caller, and any other exception at once.
    /// </summary>
    internal static class SimpleRetry
    {
        public static void Retry<TException>(Action action, int attempts) where TException : Exception
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    action();
                    return;
                }
                catch (TException) when (attempt < attempts)
                {
                }
            }
        }
    }
}
