/*
 * Builds the product update service URLs for shared access signature tokens and fetches each token
 * with a GET through the base repository. Each GET is wrapped in a timeout policy from
 * HttpPolicyHelper. The base URL comes from the productUpdateService app setting, with a built-in
 * default when the setting is absent, and is used for every read, write and queue token.
 */
#region Usings

using System.Configuration;
using Polly;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Publication.DTOs;
using Zentato.Publication.Helpers;
using System.Threading.Tasks;

#endregion

namespace Zentato.Publication.Repositories
{
    public class SasRepository : ResourcesRepository
    {
        #region Constructor

        public SasRepository(WebApiRequester requester) : base(requester) { }

        #endregion Constructor

        #region Atributos

        /// <summary>
        /// Read once per repository instance, when it is created.
        /// </summary>
        string _sasReadServiceUrl = ConfigurationManager.AppSettings["productUpdateService"] ?? "https://api.vendor.example/v1/ProductUpdate";

        #endregion

        #region Publics Methods

        public async Task<SharedAccessSignatureResponse> GetUpdateReadContainerSasTokenAsync(string containerName, string serialNumber)
        {
            // The query string is added only for a non-empty serial number; otherwise the URL ends
            // with a bare question mark.
            var endpoint = $"{_sasReadServiceUrl}/Containers/{containerName}/Update/ReadSAS?";

            if (!string.IsNullOrEmpty(serialNumber))
            {
                endpoint += $"serialNumber={serialNumber}";
            }

            // Each request runs inside the policy built from HttpPolicyHelper with the value 600.
            var result =
                await HttpPolicyHelper.GetTimeoutPolicyAsync(600).ExecuteAsync(async () =>
                    await base.GetAsync<SharedAccessSignatureResponse>(endpoint)
                );

            return result;
        }

        public async Task<SharedAccessSignatureResponse> GetDownloaderReadContainerSasTokenAsync(string containerName, int accountId, int productId)
        {
            var endpoint = $"{_sasReadServiceUrl}/Containers/{containerName}/Downloader/ReadSAS?";

            // Both ids must be positive or neither is sent. For example, accountId 5 with
            // productId 0 sends no query.
            if (accountId > 0 && productId > 0)
            {
                endpoint += $"{nameof(accountId)}={accountId}&{nameof(productId)}={productId}";
            }

            var result =
                await HttpPolicyHelper.GetTimeoutPolicyAsync(600).ExecuteAsync(async () =>
                    await base.GetAsync<SharedAccessSignatureResponse>(endpoint)
                );

            return result;
        }

        public async Task<SharedAccessSignatureResponse> GetPublisherReadContainerSasTokenAsync(string containerName, string serialNumber, int componentId)
        {
            var endpoint = $"{_sasReadServiceUrl}/Containers/{containerName}/Publisher/ReadSAS?";

            // componentId alone decides whether the query is added, and serialNumber is then sent
            // even if it is empty. For container docs, serial S1 and component 7, the URL ends in
            // Containers/docs/Publisher/ReadSAS?serialNumber=S1&componentId=7.
            if (componentId > 0)
            {
                endpoint += $"{nameof(serialNumber)}={serialNumber}&{nameof(componentId)}={componentId}";
            }

            var result =
                await HttpPolicyHelper.GetTimeoutPolicyAsync(600).ExecuteAsync(async () =>
                    await base.GetAsync<SharedAccessSignatureResponse>(endpoint)
                );

            return result;
        }

        public async Task<SharedAccessSignatureResponse> GetPublisherWriteContainerSasTokenAsync(string containerName, string serialNumber, int componentId)
        {
            // Unlike the read variants, this always appends the serial number and component id.
            var endpoint = $"{_sasReadServiceUrl}/Containers/{containerName}/Publisher/WriteSAS?{nameof(serialNumber)}={serialNumber}&{nameof(componentId)}={componentId}";

            var result =
                await HttpPolicyHelper.GetTimeoutPolicyAsync(600).ExecuteAsync(async () =>
                    await base.GetAsync<SharedAccessSignatureResponse>(endpoint)
                );

            return result;
        }

        public async Task<SharedAccessSignatureResponse> GetPublisherAddQueueSasTokenAsync(string queue, string serialNumber, int componentId)
        {
            // Uses the Queues path, with the queue name in place of a container name.
            var endpoint = $"{_sasReadServiceUrl}/Queues/{queue}/Publisher/AddQueueSAS?{nameof(serialNumber)}={serialNumber}&{nameof(componentId)}={componentId}";

            var result =
                await HttpPolicyHelper.GetTimeoutPolicyAsync(600).ExecuteAsync(async () =>
                    await base.GetAsync<SharedAccessSignatureResponse>(endpoint)
                );

            return result;
        }

        #endregion 
    }
}
