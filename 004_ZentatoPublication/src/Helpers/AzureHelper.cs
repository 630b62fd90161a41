/*
 * Sends queue messages, downloads blobs as text and uploads strings as blobs, all for the serial
 * number and component id given at construction. Each call first asks SasTokenProvider for a
 * shared access signature scoped to the queue or container, blocking until that asynchronous call
 * completes. It then builds a storage client from the returned container URI joined with the
 * token. Uploads take a detour through a temporary file, because UploadService works from an
 * UploaderItem that describes a file on disk.
 */
namespace Zentato.Publication.Helpers
{
    using Microsoft.WindowsAzure.Storage.Queue;
    using DTOs;
    using Entities.Upload;
    using Providers;
    using Services.Upload;
    using System;
    using System.IO;
    using Microsoft.WindowsAzure.Storage.Blob;

    public class AzureHelper
    {
        /// <summary>
        /// Serial number and component id are passed to every token request and to UploadService,
        /// so each instance is tied to one component.
        /// </summary>
        private readonly string _serialNumber;
        private readonly int _componentId;

        public AzureHelper(string serialNumber, int componentId)
        {
            this._serialNumber = serialNumber;
            this._componentId = componentId;
        }

        public void AddMessage(string queue, string message)
        {
            // A fresh token is requested on every call, and a null result means no signature was
            // issued, so the method stops before touching the queue.
            var sas = SasTokenProvider.GetAddQueueTokenAsync(queue, this._serialNumber, this._componentId).GetAwaiter().GetResult();
            if (sas == null)
            {
                throw new Exception("Azure helper could not retrieve shared access signature. Queue: " + queue);
            }

            // The token is appended to the container URI exactly as returned, so the pair must
            // already form a valid signed URI.
            var cloudQueue = new CloudQueue(new Uri(sas.ContainerUri + sas.SasToken));
            cloudQueue.AddMessage(new CloudQueueMessage(message));
        }

        public string GetBlob(string container, string blob)
        {
            var sas = SasTokenProvider.GetReadContainerTokenAsync(container, this._serialNumber, this._componentId).GetAwaiter().GetResult();
            if (sas == null)
            {
                throw new Exception("Azure helper could not retrieve shared access signature. Blob: " + blob + ". Container " + container);
            }

            var cloudBlobContainer = new CloudBlobContainer(new Uri(sas.ContainerUri + sas.SasToken));
            // Download failures are swallowed by DownloadToString, so a missing blob comes back as
            // an empty string instead of an exception.
            return this.DownloadToString(cloudBlobContainer, blob);
        }

        public void UploadBlob(string containerName, string blobName, string data)
        {
            // Save string to file to use in uploader
            var file = new FileInfo(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString()));
            // A GUID file name in the temp folder keeps concurrent uploads from overwriting each
            // other's data.
            File.WriteAllText(file.FullName, data);

            var sasToken = SasTokenProvider
                .GetWriteContainerTokenAsync(containerName, this._serialNumber, this._componentId)
                .GetAwaiter()
                .GetResult();

            var uploadService = new UploadService(null, null, null, _serialNumber, _componentId);

            // BasePath plus Name point the uploader at the temp file, the empty RelativePath keeps
            // it at the folder root, and BlobName sets the name it gets in the container.
            var uploaderItem = new UploaderItem
            {
                Container = containerName,
                BlobName = blobName,
                Name = file.Name,
                BasePath = file.Directory.FullName,
                RelativePath = ""
            };

            var uploaded = uploadService.UploadFile(uploaderItem, sasToken);
            
            // delete file
            File.Delete(file.FullName);

            // The temp file is deleted before this check, so it is removed whether or not the
            // upload succeeded.
            if (!uploaded)
            {
                throw new IOException("Could not upload blob " + blobName);
            }
        }

        /// <summary>
        /// Any exception is caught and the empty initial value is returned, so callers cannot tell
        /// a failed download from an empty blob.
        /// </summary>
        private string DownloadToString(CloudBlobContainer cloudBlobContainer, string blobName)
        {
            var data = string.Empty;
            try
            {
                using (var ms = new MemoryStream())
                {
                    var cloudBlockBlob = cloudBlobContainer.GetBlobReference(blobName);
                    cloudBlockBlob.DownloadToStream(ms);
                    // DownloadToStream leaves the position at the end of the stream, and without
                    // the rewind ReadToEnd would return an empty string.
                    ms.Position = 0;
                    using (var sr = new StreamReader(ms))
                    {
                        data = sr.ReadToEnd();
                    }
                }
            }
            catch { }

            return data;
        }
    }
}
