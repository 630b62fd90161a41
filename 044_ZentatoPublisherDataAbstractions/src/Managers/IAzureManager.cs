using Azure.Storage.Blobs;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.SharedAccessSignature.Entities;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Managers
{
    /// <summary>
    /// <para>Interface used to encapsulate the methods used for interacting with the Azure Storage API.</para>
    /// </summary>
    public interface IAzureManager
    {
        /// <summary>
        /// <para>
        ///     Returns the content of a blob.
        /// </para>
        /// </summary>
        Task<string> GetBlobAsync(string blob, SharedAccessSignature sharedAccessSignature);

        /// <summary>
        /// <para>
        ///     Returns the blob container client.
        /// </para>
        /// </summary>
        BlobContainerClient GetBlobClient(string blob, SharedAccessSignature sharedAccessSignature);

        /// <summary>
        /// <para>Adds a message to a queue.</para>
        /// </summary>
        /// <param name="sharedAccessSignature">SAS.</param> 
        /// <param name="queue">The name of the queue to add the message to.</param>
        /// <param name="message">The message to be added.</param>
        Task AddMessageAsync(SharedAccessSignature sharedAccessSignature, string queue, string message);

        /// <summary>
        /// <para>Cancel's a delta generation.</para>
        /// </summary>
        /// <param name="sharedAccessSignature">SAS.</param>
        /// <param name="requestId">Request id.</param>
        Task CancelDeltaAsync(SharedAccessSignature sharedAccessSignature, string requestId);

        /// <summary>
        /// <para>Finishes a delta generation.</para>
        /// </summary>
        /// <param name="requestId">Delta request id received when the Publisher generated it.</param>
        /// <param name="serialNumber">License serial number.</param>
        /// <param name="componentId">Component identifier included on the request.</param>
        /// <param name="sharedAccessSignature">SAS.</param>
        Task FinishDeltaAsync(string requestId, string serialNumber, int componentId, SharedAccessSignature sharedAccessSignature);

        /// <summary>
        /// <para>Downloads a rules validation from lib publisher.</para>
        /// </summary>
        /// <param name="sharedAccessSignature">SAS.</param>
        /// <param name="blob">Blob file name.</param>
        Task<Rules> DownloadRulesValidatorAsync(SharedAccessSignature sharedAccessSignature, string blob);
    }
}
