/*
 * Uploads local files to an Azure blob container and checks afterwards that each blob exists,
 * authorizing every request with a container SAS token from SasTokenProvider. UploadFiles spreads
 * the items over Parallel.ForEach ranges and retries failed items for up to four passes. Inside
 * each pass, UploadFile makes up to four timed attempts per token and fetches a fresh token once
 * per item. UploadBlob chooses between a single-call upload and a chunked block upload by file
 * size. CheckUploadedFiles later queries each blob, falling back to CloubBlobExtension.Exist, and
 * gives a missing blob a second lookup with a new token. Errors gathered along the way are added
 * to a shared list under a lock and thrown as one AggregateException when files remain unsent.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Zentato.Publication.DTOs;
using Zentato.Publication.Entities.Upload;
using Zentato.Publication.Enums;
using Zentato.Publication.Extensions.Upload;
using Zentato.Publication.Providers;
using SelroLin.Components.Extensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zentato.Publication.Services.Upload
{
    public static class CloubBlobExtension
    {
        /// <summary>
        /// FetchAttributes makes a request for the blob's properties. A 404 status means the blob
        /// is absent, while any other storage error is rethrown to the caller.
        /// </summary>
        public static bool Exist(this CloudBlob blob)
        {
            try
            {
                blob.FetchAttributes();
                return true;
            }
            catch (StorageException ex)
            {
                if (ex.RequestInformation.HttpStatusCode == 404)
                {
                    return false;
                }
                else
                {
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// With a worker, each method checks cancellation and reports per-item progress. Built with
    /// null worker arguments, as the integration file upload does, it uploads without progress or
    /// cancellation checks.
    /// </summary>
    internal sealed class UploadService
    {
        private const string CONTAINERNAME = "files";

        /// <summary>
        /// When null, every cancellation and progress check below is skipped.
        /// </summary>
        private BackgroundWorker _worker;
        private DoWorkEventArgs _dwEvent;
        /// <summary>
        /// Shared by all parallel ranges. Its Action and CurrentItem are set at the start of each
        /// upload or check phase.
        /// </summary>
        private UploaderProgressInfo _progressInfo;
        /// <summary>
        /// Gives each upload request a three-minute server timeout.
        /// </summary>
        private BlobRequestOptions _options;
        /// <summary>
        /// Set when UploadFiles gives up, or by the caller, from the collected exceptions.
        /// </summary>
        private AggregateException _exception;
        private readonly string _serialNumber;
        private readonly int _componentId;
        /// <summary>
        /// Collects failures from both upload and check phases for this instance's whole life, so
        /// one aggregate can contain errors from several passes.
        /// </summary>
        private List<Exception> _exceptions;
        private List<string> _createdContainers;
        /// <summary>
        /// Parallel.ForEach bodies add to _exceptions from several threads at once, so every add
        /// takes this lock.
        /// </summary>
        private readonly object _exceptionsLock = new object();

        public AggregateException Exception { get => _exception; set => _exception = value; }
        public List<Exception> Exceptions { get => _exceptions; set => _exceptions = value; }

        public UploadService(BackgroundWorker worker, DoWorkEventArgs dwEvent, UploaderProgressInfo actualProgressInfo, string serialNumber, int componentId = 0)
        {
            _worker = worker;
            _dwEvent = dwEvent;
            _progressInfo = actualProgressInfo;
            _options = new BlobRequestOptions() { ServerTimeout = new TimeSpan(0, 3, 0) };
            _createdContainers = new List<string>();
            _exceptions = new List<Exception>();
            _serialNumber = serialNumber;
            _componentId = componentId;
        }

        // FUNÇÕES COM WORKER
        public void UploadFilesAsync(List<UploaderItem> uploaderItems)
        {
            // Despite the name, the upload runs synchronously on the calling thread. This method
            // only requires that the worker, event args and progress info were given to the
            // constructor.
            if (_worker == null || _dwEvent == null || _progressInfo == null)
            {
                throw new ArgumentException("The constructor with async events parameters must be used");
            }

            UploadFiles(uploaderItems);
        }

        /// <summary>
        /// Returns true only when every item's blob was found. An empty list counts as fully
        /// uploaded.
        /// </summary>
        public bool CheckUploadedFiles(List<UploaderItem> uploaderItems)
        {
            if (uploaderItems.Count() == 0)
            {
                return true;
            }

            try
            {
                _progressInfo.Action = eUploadSteps.CheckingFiles;
                _progressInfo.CurrentItem = 0;

                // Splits the indexes into ranges of count/ProcessorCount + 1. For example, 10
                // items on 4 processors give a range size of 3: [0,3), [3,6), [6,9) and [9,10).
                // Each range is one loop body.
                Parallel.ForEach(Partitioner.Create(0, uploaderItems.Count(), (int)((uploaderItems.Count() / Environment.ProcessorCount) + 1)), p =>
                {
                    for (int i = p.Item1; i < p.Item2; i++)
                    {
                        if (uploaderItems[i] == null)
                        {
                            lock (_exceptionsLock) _exceptions.Add(new NullReferenceException("uploaderItems[" + i.ToString() + "] is null"));
                            continue;
                        }

                        // A read token is fetched for each item, so one expired or failed token
                        // only affects that item.
                        var sharedAccessSignatureResponse = SasTokenProvider.GetReadContainerTokenAsync(CONTAINERNAME, _serialNumber, _componentId).GetAwaiter().GetResult();                        
                        // Cleared before the lookup so a failed check cannot leave an earlier true
                        // flag in place.
                        uploaderItems[i].Uploaded = false;
                        uploaderItems[i].Uploaded = BlobExist(uploaderItems[i], sharedAccessSignatureResponse);

                        // A missing blob gets one more lookup with a fresh token before it is
                        // recorded as an error.
                        if (!uploaderItems[i].Uploaded)
                        {
                            sharedAccessSignatureResponse = SasTokenProvider.GetReadContainerTokenAsync(CONTAINERNAME, _serialNumber, _componentId).GetAwaiter().GetResult();
                            uploaderItems[i].Uploaded = BlobExist(uploaderItems[i], sharedAccessSignatureResponse);
                        }

                        if (!uploaderItems[i].Uploaded)
                        {
                            lock (_exceptionsLock) _exceptions.Add(new Exception(CreateBlobNotExistsException(uploaderItems[i])));
                        }

                        if (_worker != null)
                        {
                            _worker.ReportProgress(_progressInfo, uploaderItems[i]);
                        }

                    }
                });

                // Cancellation is checked only after all ranges finish. The method then reports
                // false rather than a check result.
                if (_worker != null && _worker.CancellationPending)
                {
                    _dwEvent.Cancel = true;
                    return false;
                }
            }
            catch (ThreadInterruptedException)
            {
                _dwEvent.Cancel = true;
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions from the parallel bodies arrive wrapped in an AggregateException and
                // are wrapped again here.
                throw new Exception("Error when checking files to Azure", ex);
            }

            return uploaderItems.All(u => u.Uploaded);
        }


        /// <summary>
        /// Items already flagged Uploaded are skipped, so later passes only retry what failed. Per
        /// pass each item gets up to two UploadFile calls of four attempts each, so across four
        /// passes one file can see up to 32 upload attempts.
        /// </summary>
        public void UploadFiles(List<UploaderItem> uploaderItems)
        {
            int tryParallel = 0;
            int errorFiles = 0;

            _progressInfo.Action = eUploadSteps.Uploading;
            // Progress starts from the count of items already uploaded, not from zero.
            _progressInfo.CurrentItem = uploaderItems.Where(i => i.Uploaded).Count();

            if (uploaderItems.Count() == 0)
            {
                return;
            }

            try
            {
                do
                {
                    tryParallel++;
                    // Reset each pass, so the loop condition and the final check see only the
                    // failures of the last pass.
                    errorFiles = 0;

                    Parallel.ForEach(Partitioner.Create(0, uploaderItems.Count(), (int)((uploaderItems.Count() / Environment.ProcessorCount) + 1)), p =>
                    {
                        for (int i = p.Item1; i < p.Item2; i++)
                        {
                            if (uploaderItems[i] == null)
                            {
                                lock (_exceptionsLock) _exceptions.Add(new NullReferenceException("notUploadedItems[" + i.ToString() + "] is null"));
                                Interlocked.Increment(ref errorFiles);
                                continue;
                            }

                            // An item that is already uploaded is neither re-sent nor reported
                            // again.
                            if (uploaderItems[i].Uploaded)
                            {
                                continue;
                            }

                            // In a parallel body, return only ends this range. Other ranges stop
                            // once they reach their own check.
                            if (_worker != null && _worker.CancellationPending)
                            {
                                _dwEvent.Cancel = true;
                                return;
                            }

                            // A missing local file throws instead of being counted. This stops the
                            // parallel loop, and the error is rethrown below as a sending error.
                            if (!System.IO.File.Exists(uploaderItems[i].FullPath))
                            {
                                throw new FileNotFoundException("File to upload not found", uploaderItems[i].FullPath);
                            }

                            // A write token is fetched per item. If the first upload fails, a new
                            // token is requested once, in case the first one was not usable.
                            var sharedAccessSignatureResponse = SasTokenProvider.GetWriteContainerTokenAsync(CONTAINERNAME, _serialNumber, _componentId).GetAwaiter().GetResult();
                            bool uploadOk = false;

                            if (_worker != null)
                            {
                                uploadOk = UploadFileAsync(uploaderItems[i], sharedAccessSignatureResponse);
                            }
                            else
                            {
                                uploadOk = UploadFile(uploaderItems[i], sharedAccessSignatureResponse);
                            }

                            if (!uploadOk)
                            {
                                sharedAccessSignatureResponse = SasTokenProvider.GetWriteContainerTokenAsync(CONTAINERNAME, _serialNumber, _componentId).GetAwaiter().GetResult();                                   

                                if (_worker != null)
                                {
                                    uploadOk = UploadFileAsync(uploaderItems[i], sharedAccessSignatureResponse);
                                }
                                else
                                {
                                    uploadOk = UploadFile(uploaderItems[i], sharedAccessSignatureResponse);
                                }
                            }

                            // errorFiles is updated from several threads, hence the Interlocked
                            // increment.
                            if (!uploadOk)
                            {
                                Interlocked.Increment(ref errorFiles);
                            }
                            else
                            {
                                uploaderItems[i].Uploaded = true;
                            }

                            if (_worker != null)
                            {
                                _worker.ReportProgress(_progressInfo, uploaderItems[i]);
                            }
                        }
                    });

                    // A cancelled run returns without throwing, even if some files failed.
                    if (_worker != null && _worker.CancellationPending)
                    {
                        _dwEvent.Cancel = true;
                        return;
                    }
                }
                while (errorFiles > 0 && tryParallel < 4);

            }
            catch (ThreadInterruptedException)
            {
                _dwEvent.Cancel = true;
                return;
            }
            catch (Exception ex)
            {
                throw new Exception("Error when sending files to Azure", ex);
            }

            // This throw is outside the try block, so it is not wrapped a second time. The caller
            // sees the failed count and the aggregate of all collected errors.
            if (errorFiles > 0)
            {
                _exception = new AggregateException(_exceptions);
                throw new Exception("Error when sending files to Azure. Unable to send " + errorFiles.ToString() + " files", _exception);
            }
        }

        /// <summary>
        /// Runs synchronously. It only adds the requirement that the worker arguments were
        /// supplied.
        /// </summary>
        public bool UploadFileAsync(UploaderItem uploaderItem, SharedAccessSignatureResponse sharedAccessSignatureResponse)
        {
            if (_worker == null || _dwEvent == null || _progressInfo == null)
            {
                throw new ArgumentException("The constructor with async events parameters must be used");
            }

            return UploadFile(uploaderItem, sharedAccessSignatureResponse);
        }

        /// <summary>
        /// A null token is recorded and fails at once without retries. Otherwise the container
        /// client is built from the container address followed by the token.
        /// </summary>
        public bool UploadFile(UploaderItem uploaderItem, SharedAccessSignatureResponse sharedAccessSignatureResponse)
        {
            bool uploadOk = false;
            int tryCount = 0;

            if (sharedAccessSignatureResponse == null)
            {
                lock (_exceptionsLock) _exceptions.Add(new Exception("Could not retrieve shared access signature. Path: " + uploaderItem.FullPath + ". Container: " + uploaderItem.Container));
                return false;
            }

            var containerUri = new Uri(sharedAccessSignatureResponse.ContainerUri + sharedAccessSignatureResponse.SasToken);
            CloudBlobContainer container = new CloudBlobContainer(containerUri);

            do
            {
                tryCount++;

                // Up to four attempts. A failed attempt waits tryCount × 50 × 100 ms, that is 5,
                // 10, 15 and 20 seconds, before the loop condition is tested.
                uploadOk = UploadBlob(uploaderItem, container);

                // WORKER CANCEL
                if (_worker != null && _worker.CancellationPending)
                {
                    _dwEvent.Cancel = true;
                    return false;
                }

                if (!uploadOk)
                {
                    int time = 0;
                    // Sleeps in 100 ms slices so that a cancellation request ends the wait within
                    // about 100 ms.
                    while (time < (tryCount * 50) && (_worker == null || !_worker.CancellationPending))
                    {
                        time++;
                        Thread.Sleep(100);
                    }
                }
            }
            while (!uploadOk && tryCount < 4);

            return uploadOk;
        }


        /// <summary>
        /// Any failure, including a rethrown non-404 storage error or a bad URI, counts as "blob
        /// not found" rather than being raised.
        /// </summary>
        private bool BlobExist(UploaderItem uploaderItem, SharedAccessSignatureResponse sharedAccessSignatureResponse)
        {
            if (sharedAccessSignatureResponse == null)
            {
                lock (_exceptionsLock) _exceptions.Add(new Exception("Could not retrieve shared access signature. Path: " + uploaderItem.FullPath + ". Container: " + uploaderItem.Container));
                return false;
            }

            try
            {
                var containerUri = new Uri(sharedAccessSignatureResponse.ContainerUri + sharedAccessSignatureResponse.SasToken);

                CloudBlobContainer containerBlob = new CloudBlobContainer(containerUri);
                CloudBlob blockBlob = containerBlob.GetBlobReference(uploaderItem.BlobName);
                bool blobExist = blockBlob.Exist();

                return blobExist;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Files of 2,097,152 bytes or more go through the chunked block upload. Smaller files go
        /// up in one call. Errors on the single-call path return false without being added to
        /// Exceptions.
        /// </summary>
        private bool UploadBlob(UploaderItem uploaderItem, CloudBlobContainer container)
        {
            if (uploaderItem.Size >= 2097152)
                return UploadBlockBlob(uploaderItem, container);

            try
            {
                CloudBlockBlob blob = container.GetBlockBlobReference(uploaderItem.BlobName);

                if (blob == null)
                {
                    lock (_exceptionsLock) _exceptions.Add(new Exception("Could not retrieve shared access signature. Path: " + uploaderItem.FullPath + ". Container: " + uploaderItem.BlobName));
                    return false;
                }

                blob.UploadFromFile(uploaderItem.FullPath, null, _options);

                // Setting properties is inside the try, so a failure there also makes the upload
                // count as failed.
                SetCloudBlobProperties(blob, uploaderItem.FullPath);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the file in 524,288-byte blocks and then commits the list. For example, a
        /// 1,300,000-byte file becomes three blocks of 524,288, 524,288 and 251,424 bytes with
        /// counters 0, 1 and 2.
        /// </summary>
        private bool UploadBlockBlob(UploaderItem uploaderItem, CloudBlobContainer container)
        {
            try
            {
                CloudBlockBlob blob = container.GetBlockBlobReference(uploaderItem.BlobName);

                if (blob == null)
                {
                    lock (_exceptionsLock) _exceptions.Add(new Exception("Could not retrieve shared access signature. Path: " + uploaderItem.FullPath + ". Container: " + uploaderItem.BlobName));
                    return false;
                }

                // FileShare.ReadWrite lets the file be opened even when another handle has it open
                // for writing.
                using (FileStream fs = new FileStream(uploaderItem.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    byte[] buffer = new byte[524288];
                    int cntr = 0;
                    int bytesRead;
                    var blockIDList = new List<string>();
                    fs.Seek(0, SeekOrigin.Begin);

                    while ((bytesRead = fs.Read(buffer, 0, 524288)) > 0)
                    {
                        var msBlock = new MemoryStream();
                        msBlock.Write(buffer, 0, bytesRead);
                        msBlock.Position = 0;

                        // BitConverter turns each int counter into 4 bytes, so every block ID
                        // encodes to the same length. Azure requires equal-length IDs within one
                        // blob.
                        var blockId = Convert.ToBase64String(BitConverter.GetBytes(cntr));
                        blob.PutBlock(blockId, msBlock, null, null, _options);
                        blockIDList.Add(blockId);
                        cntr++;
                    }

                    // Commits the blocks in the order they were sent. Until this call the uploaded
                    // blocks are not part of the blob's content.
                    blob.PutBlockList(blockIDList, null, _options);
                }

                SetCloudBlobProperties(blob, uploaderItem.FullPath);
            }
            catch (Exception ex)
            {
                lock (_exceptionsLock) _exceptions.Add(new Exception("Couldn't send file " + uploaderItem.FullPath + "; MD5: " + uploaderItem.MD5, ex));
                return false;
            }

            return true;
        }

        private void SetCloudBlobProperties(CloudBlob blob, string filePath)
        {
            // The content type comes from the local file through the GetContentType extension.
            blob.Properties.ContentType = new FileInfo(filePath).GetContentType();
            // max-age is in seconds: 2,592,000 s is 30 days of caching.
            blob.Properties.CacheControl = "public, max-age=2592000";
            blob.SetProperties();
        }

        private string CreateBlobNotExistsException(UploaderItem uploaderItem)
        {
            return String.Format("Blob not exists - fullname: {0}; size: {1} - {2}/{3}", uploaderItem.FullPath, uploaderItem.Size, uploaderItem.Container, uploaderItem.BlobName);
        }
    }
}
