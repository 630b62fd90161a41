/*
 * Caches shared access signature tokens for container reads, container writes and queue adds. A
 * new token is fetched from SasRepository only when the cached token for that name is missing or
 * no longer valid. All three methods follow the same double-checked pattern around one shared
 * semaphore: check the cache without locking, wait for the semaphore, check again, then request,
 * store and return the token.
 */
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Services;
using Zentato.Publication.DTOs;
using Zentato.Publication.Repositories;
using Zentato.Security.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zentato.Publication.Providers
{
    internal static class SasTokenProvider
    {
        #region Atributos

        /// <summary>
        /// One slot covers all three caches, so fetching a token of any kind makes fetches of the
        /// other kinds wait.
        /// </summary>
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Keyed by container or queue name only. A cached token is returned for that name whatever
        /// serialNumber or componentId a later call passes.
        /// </summary>
        private static Dictionary<string, SharedAccessSignatureResponse> _sasReadTokens = new Dictionary<string, SharedAccessSignatureResponse>();

        private static Dictionary<string, SharedAccessSignatureResponse> _sasWriteTokens = new Dictionary<string, SharedAccessSignatureResponse>();

        private static Dictionary<string, SharedAccessSignatureResponse> _sasAddTokens = new Dictionary<string, SharedAccessSignatureResponse>();

        #endregion

        #region Métodos

        /// <summary>
        /// The fast path returns a valid cached token without touching the semaphore.
        /// </summary>
        internal static async Task<SharedAccessSignatureResponse> GetReadContainerTokenAsync(string containerName, string serialNumber, int componentId)
        {
            var token = _sasReadTokens.FirstOrDefault(s => s.Key == containerName);
            if(token.Value != null && token.Value.IsValid)
            {
                return token.Value;
            }

            _semaphore.Wait(TimeSpan.FromMinutes(1));

            // Rechecks after waiting, because another caller may have stored a fresh token in the
            // meantime. This early return sits outside the try, so it releases the semaphore
            // itself.
            token = _sasReadTokens.FirstOrDefault(s => s.Key == containerName);
            if (token.Value != null && token.Value.IsValid)
            {
                _semaphore.Release();
                return token.Value;
            }

            try
            {
                var repository = new SasRepository(new WebApiRequester(eMediaType.Json, AuthHeaderProvider.GetAuthHeader()));
                // The expired entry is removed first because Dictionary.Add throws on an existing
                // key.
                _sasReadTokens.Remove(containerName);
                _sasReadTokens.Add(
                    containerName,
                    await repository.GetPublisherReadContainerSasTokenAsync(containerName, serialNumber, componentId)
                    );

                return _sasReadTokens.FirstOrDefault(s => s.Key == containerName).Value;
            }
            finally
            {
                // Releases the semaphore even if the request throws, so a failed fetch does not
                // keep other callers waiting.
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Same pattern as the read method, using the write cache and the write token request.
        /// </summary>
        internal static async Task<SharedAccessSignatureResponse> GetWriteContainerTokenAsync(string containerName, string serialNumber, int componentId)
        {
            var token = _sasWriteTokens.FirstOrDefault(s => s.Key == containerName);
            if (token.Value != null && token.Value.IsValid)
            {
                return token.Value;
            }

            _semaphore.Wait(TimeSpan.FromMinutes(1));

            token = _sasWriteTokens.FirstOrDefault(s => s.Key == containerName);
            if (token.Value != null && token.Value.IsValid)
            {
                _semaphore.Release();
                return token.Value;
            }

            try
            {
                var repository = new SasRepository(new WebApiRequester(eMediaType.Json, AuthHeaderProvider.GetAuthHeader()));
                _sasWriteTokens.Remove(containerName);
                _sasWriteTokens.Add(
                    containerName,
                    await repository.GetPublisherWriteContainerSasTokenAsync(containerName, serialNumber, componentId)
                    );

                return _sasWriteTokens.FirstOrDefault(s => s.Key == containerName).Value;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Same pattern again, keyed by queue name and cached in the add-queue dictionary.
        /// </summary>
        internal static async Task<SharedAccessSignatureResponse> GetAddQueueTokenAsync(string queue, string serialNumber, int componentId)
        {
            var token = _sasAddTokens.FirstOrDefault(s => s.Key == queue);
            if (token.Value != null && token.Value.IsValid)
            {
                return token.Value;
            }

            _semaphore.Wait(TimeSpan.FromMinutes(1));

            token = _sasAddTokens.FirstOrDefault(s => s.Key == queue);
            if (token.Value != null && token.Value.IsValid)
            {
                _semaphore.Release();
                return token.Value;
            }

            try
            {
                var repository = new SasRepository(new WebApiRequester(eMediaType.Json, AuthHeaderProvider.GetAuthHeader()));
                _sasAddTokens.Remove(queue);
                _sasAddTokens.Add(
                    queue,
                    await repository.GetPublisherAddQueueSasTokenAsync(queue, serialNumber, componentId)
                    );

                return _sasAddTokens.FirstOrDefault(s => s.Key == queue).Value;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        #endregion
    }
}
