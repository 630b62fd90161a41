using System;
using System.Threading.Tasks;
using Azure.Storage.Blobs;
using Azure.Storage.Queues;
using Zentato.Publisher.Data.Abstractions.Managers;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.SharedAccessSignature.Entities;

namespace Zentato.Publisher.Data.Manager
{
    /// <summary>Blobs and queue messages of the storage, through the service's shared access signatures.</summary>
    internal sealed class AzureManager : IAzureManager
    {
        private const string DeltaQueue = "publicationdeltas";
        private readonly IJsonSerializer _jsonSerializer;

        public AzureManager(IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
        }

        public async Task<string> GetBlobAsync(string blob, SharedAccessSignature sharedAccessSignature) =>
            (await GetBlobClient(blob, sharedAccessSignature).GetBlobClient(blob).DownloadContentAsync()).Value.Content.ToString();

        public BlobContainerClient GetBlobClient(string blob, SharedAccessSignature sharedAccessSignature) =>
            new BlobContainerClient(new Uri(sharedAccessSignature.ContainerUri + sharedAccessSignature.SasToken));

        /// <summary>The signature is the queue's; the message is Base64-encoded, as the backend reads it.</summary>
        public Task AddMessageAsync(SharedAccessSignature sharedAccessSignature, string queue, string message)
        {
            var account = sharedAccessSignature.ContainerUri.Substring(0, sharedAccessSignature.ContainerUri.TrimEnd('/').LastIndexOf('/'));
            var client = new QueueClient(new Uri($"{account}/{queue}{sharedAccessSignature.SasToken}"), new QueueClientOptions { MessageEncoding = QueueMessageEncoding.Base64 });
            return client.SendMessageAsync(message);
        }

        /// <summary>"requestId;0": the delta will not be applied.</summary>
        public Task CancelDeltaAsync(SharedAccessSignature sharedAccessSignature, string requestId) =>
            AddMessageAsync(sharedAccessSignature, DeltaQueue, $"{requestId};0");

        /// <summary>"requestId;1": the delta was applied.</summary>
        public Task FinishDeltaAsync(string requestId, string serialNumber, int componentId, SharedAccessSignature sharedAccessSignature) =>
            AddMessageAsync(sharedAccessSignature, DeltaQueue, $"{requestId};1");

        public async Task<Rules> DownloadRulesValidatorAsync(SharedAccessSignature sharedAccessSignature, string blob) =>
            _jsonSerializer.Deserialize<Rules>(await GetBlobAsync(blob, sharedAccessSignature));
    }
}
