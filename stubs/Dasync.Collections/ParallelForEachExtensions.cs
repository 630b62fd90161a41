// Stand-in for the Dasync.Collections library, which no registry here serves: the one member that
// 004's DownloadService and 048's services call, ParallelForEachAsync, written from those callers.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dasync.Collections
{
    public static class ParallelForEachExtensions
    {
        // Without a degree of parallelism, every item may run at once.
        public static Task ParallelForEachAsync<T>(this IEnumerable<T> collection, Func<T, Task> asyncItemAction, CancellationToken cancellationToken = default(CancellationToken))
            => collection.ParallelForEachAsync(asyncItemAction, int.MaxValue, cancellationToken);

        /// <summary>
        /// Runs the action on each item, at most maxDegreeOfParallelism at once. Once the token is
        /// cancelled no item starts; when the running ones end, the failures of items are thrown
        /// together as an AggregateException, else a cancellation as OperationCanceledException.
        /// </summary>
        public static async Task ParallelForEachAsync<T>(this IEnumerable<T> collection, Func<T, Task> asyncItemAction, int maxDegreeOfParallelism, CancellationToken cancellationToken = default(CancellationToken))
        {
            var running = new List<Task>();
            var errors = new List<Exception>();
            using (var throttle = new SemaphoreSlim(maxDegreeOfParallelism))
            {
                foreach (var item in collection)
                {
                    try
                    {
                        await throttle.WaitAsync(cancellationToken).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }

                    running.Add(Task.Run(async () =>
                    {
                        try
                        {
                            await asyncItemAction(item).ConfigureAwait(false);
                        }
                        catch (Exception e)
                        {
                            lock (errors)
                                errors.Add(e);
                        }
                        finally
                        {
                            throttle.Release();
                        }
                    }));
                }

                await Task.WhenAll(running).ConfigureAwait(false);
            }

            if (errors.Count > 0)
                throw new AggregateException(errors);
            cancellationToken.ThrowIfCancellationRequested();
        }
    }
}
