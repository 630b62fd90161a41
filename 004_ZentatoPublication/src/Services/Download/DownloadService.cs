/*
 * Downloads a list of blob-stored files into a local folder, either one by one or up to 20 at a
 * time, unpacking each zipped item in the parallel path. For each item, a read SAS token for the
 * files container is fetched and appended to the item's URL. When a download fails with an error
 * that IsSasExpiredException recognises, the item is pointed at an alternate server and retried
 * once. The server-list overloads loop over the servers for up to two passes, resuming work
 * because finished items are marked Downloaded. Errors from the awaited blob download are not
 * thrown but parked in the shared _downloadAsyncException field, which the loops check after each
 * file.
 */
using Dasync.Collections;
using Microsoft.WindowsAzure.Storage.Blob;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Zentato.Entities;
using Zentato.Publication.Components;
using Zentato.Publication.Entities.Download;
using Zentato.Publication.Extensions.Download;
using Zentato.Publication.Extensions.Exceptions;
using Zentato.Publication.Helpers;
using Zentato.Publication.Providers;
using SelroLin.Components.Helpers;

namespace Zentato.Publication.Services.Download
{
    public class DownloadService
    {
        /// <summary>
        /// Container name passed to SasTokenProvider when requesting each read token.
        /// </summary>
        private const string CONTAINERNAME = "files";

        private BackgroundWorker _backGroundWorkerDownload;

        private DoWorkEventArgs _workerEvent;
        private DownloadProgressInfo _downloadProgressInfo;
        private DownloadWebClient _webClient;
        private AutoResetEvent _autoResetEvent;
        /// <summary>
        /// Error slot shared by all concurrent item downloads. DownloadFileAsync and the web-client
        /// completion handler write to it instead of throwing, and the loops read it to cancel,
        /// retry on an expired token, or throw. It is cleared at the start of each single-server
        /// pass.
        /// </summary>
        private Exception _downloadAsyncException;
        private WebProxy _proxy;
        private int _accountId;
        private int _productId;
        private readonly string _serialNumber;
        private readonly int _componentId;

        public WebProxy Proxy
        {
            get
            {
                return this._proxy;
            }
            set
            {
                this._proxy = value;
            }
        }

        /// <summary>
        /// Leaves the worker, event args and progress info null, so only paths that fall back to
        /// the synchronous DownloadFile can run. The worker-checking overloads and
        /// DownloadFileAsync throw.
        /// </summary>
        public DownloadService()
        { }

        public DownloadService(BackgroundWorker worker, DoWorkEventArgs workerEvent, DownloadProgressInfo currentProgressInfo, int accountId = 0, int productId = 0, string serialNumber = null, int componentId = 0)
        {
            this._backGroundWorkerDownload = worker;
            this._workerEvent = workerEvent;
            this._downloadProgressInfo = currentProgressInfo;
            this._webClient = new DownloadWebClient();
            // The progress handler watches for worker cancellation; the completion handler signals
            // _autoResetEvent after recording any error.
            this._webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;
            this._webClient.DownloadFileCompleted += webClient_DownloadFileCompleted;
            this._autoResetEvent = new AutoResetEvent(false);
            this._downloadAsyncException = null;
            this._accountId = accountId;
            this._productId = productId;
            this._serialNumber = serialNumber;
            this._componentId = componentId;
        }

        public async Task ExtractDownloadFilesAsync(List<DownloadItem> downloaderCollection, string destinationPath)
        {
            if (_backGroundWorkerDownload == null || _workerEvent == null || _downloadProgressInfo == null)
            {
                throw new ArgumentException("The constructor with async events parameters must be used");
            }

            // The cast to Server selects the single-server overload. A bare two-argument call
            // would bind back to this method, and a plain null would match both the Server and
            // List<Server> overloads.
            await ExtractDownloadFilesAsync(downloaderCollection, destinationPath, (Server)null).ConfigureAwait(false);
        }

        public async Task ExtractDownloadFilesAsync(List<DownloadItem> downloaderCollection, string destinationPath, List<Server> servers)
        {
            if (_backGroundWorkerDownload == null || _workerEvent == null || _downloadProgressInfo == null)
            {
                throw new ArgumentException("The constructor with async events parameters must be used");
            }

            // Delegates to ExtractFilesAsync, which owns the retry over servers.
            await ExtractFilesAsync(downloaderCollection, destinationPath, servers).ConfigureAwait(false);
        }

        public async Task ExtractDownloadFilesAsync(List<DownloadItem> downloaderCollection, string destinationPath, Server server = null)
        {
            _downloadAsyncException = null;
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationToken token = tokenSource.Token;

            // Runs the body for up to 20 items at once. Cancelling tokenSource stops the remaining
            // items once any item sees an error or a worker cancellation.
            await downloaderCollection.ParallelForEachAsync(async item =>
            {
                if (item.Downloaded)
                {
                    return;
                }

                // Another item's failure is already recorded, so this one cancels the whole run
                // instead of downloading.
                if (_downloadAsyncException != null)
                {
                    tokenSource.Cancel();
                    return;
                }

                if (_backGroundWorkerDownload != null && _backGroundWorkerDownload.CancellationPending)
                {
                    // Setting Cancel on the DoWork args marks the worker's run as cancelled for
                    // its completion handler.
                    _workerEvent.Cancel = true;
                    tokenSource.Cancel();
                    return;
                }

                // A fresh read SAS token is requested for each item, blocking until it arrives,
                // and appended to the blob URL.
                string sasToken = SasTokenProvider.GetReadContainerTokenAsync(CONTAINERNAME, this._serialNumber, this._componentId).GetAwaiter().GetResult().SasToken;
                string sourceUrl = item.Url + sasToken;
                string dest = PathHelper.CombineUrl(destinationPath, item.RelativePath, item.Name);
                // The blob is saved under ZipName and later unpacked to Name in the same relative
                // folder.
                string destZip = PathHelper.CombineUrl(destinationPath, item.RelativePath, item.ZipName);

                if (_backGroundWorkerDownload != null)
                {
                    await DownloadFileAsync(sourceUrl, destZip, token).ConfigureAwait(false);
                }
                else
                {
                    // DownloadFile throws on failure instead of recording the error, so the
                    // expired-token retry below only reacts to errors parked by DownloadFileAsync.
                    DownloadFile(sourceUrl, destZip);
                }

                // Only an expired SAS token earns one retry against the alternate server. The
                // error is cleared first, so a successful retry leaves no trace.
                if (_downloadAsyncException != null && _downloadAsyncException.IsSasExpiredException())
                {
                    _downloadAsyncException = null;

                    //Changes url and storage of the retrieving item
                    ChangeRetrievalStorage(item, server);

                    sasToken = SasTokenProvider.GetReadContainerTokenAsync(CONTAINERNAME, this._serialNumber, this._componentId).GetAwaiter().GetResult().SasToken;
                    sourceUrl = item.Url + sasToken;

                    if (_backGroundWorkerDownload != null)
                    {
                        await DownloadFileAsync(sourceUrl, destZip, token).ConfigureAwait(false);
                    }
                    else
                    {
                        DownloadFile(sourceUrl, destZip);
                    }
                }

                // Any error left after the optional retry, including a failed retry, cancels the
                // rest of the run.
                if (_downloadAsyncException != null)
                {
                    tokenSource.Cancel();
                    return;
                }

                if (_backGroundWorkerDownload != null && _backGroundWorkerDownload.CancellationPending)
                {
                    _workerEvent.Cancel = true;
                    tokenSource.Cancel();
                    return;
                }

                // Unpacks into the folder holding the zip; UnzipSingleFile returns silently if the
                // zip is absent.
                UnzipSingleFile(destZip, Path.GetDirectoryName(destZip), dest);

                // Marked Downloaded only after unpacking, so a later pass from ExtractFilesAsync
                // skips it.
                item.Downloaded = true;
                item.File = new DownloadFile(destinationPath, item);

                if (_backGroundWorkerDownload != null)
                {
                    // Progress is reported after each finished item here, whereas Download reports
                    // before starting each file.
                    _backGroundWorkerDownload.ReportProgress(_downloadProgressInfo, item);
                }
            }, 20, token).ConfigureAwait(false);
        }

        public async Task ExtractFilesAsync(List<DownloadItem> downloaderCollection, string destinationPath, List<Server> servers)
        {
            List<Exception> aggregateEx = new List<Exception>();
            // Up to two passes over the server list. With servers A and B, attempts run A, B, A,
            // B, stopping at the first that completes.
            int tries = 1;
            bool valid = false;
            while (tries < 3 && !valid)
            {
                foreach (Server server in servers)
                {
                    // Every item is repointed at the current server before the attempt; items
                    // already Downloaded are still skipped inside.
                    downloaderCollection.ForEach(d => { d.BaseUrl = server.Uri; d.RelativeUrl = server.StorageFiles; });

                    try
                    {
                        //gets the alternative storage as to change the url in case the current one is expired
                        await ExtractDownloadFilesAsync(downloaderCollection, destinationPath, servers.FirstOrDefault(s => s.ServerId != server.ServerId)).ConfigureAwait(false);
                        // Reaching here means the pass finished, so retries stop and the error
                        // slot is cleared.
                        _downloadAsyncException = null;
                        valid = true;
                        break;
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancellation with a recorded error means a file failed, so the next
                        // server is tried. Without one, it is taken as a worker cancellation and
                        // the loop ends as done.
                        if (_downloadAsyncException != null)
                        {
                            valid = false;
                            _downloadAsyncException = null;
                            continue;
                        }

                        _downloadAsyncException = null;
                        valid = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        // Each failure is collected, and the slot is replaced by an
                        // AggregateException of every failure so far.
                        aggregateEx.Add(e);
                        _downloadAsyncException = new AggregateException(aggregateEx);
                        valid = false;
                    }
                }

                tries++;
            }

            // Whatever error remains in the slot after the loop is thrown to the caller.
            if (_downloadAsyncException != null)
            {
                throw _downloadAsyncException;
            }
        }

        public void DownloadFiles(List<DownloadItem> downloaderCollection, string destinationPath)
        {
            if (_backGroundWorkerDownload == null || _workerEvent == null || _downloadProgressInfo == null)
            {
                throw new ArgumentException("The constructor with async events parameters must be used");
            }

            Download(downloaderCollection, destinationPath);
        }

        public void DownloadFiles(List<DownloadItem> downloaderCollection, string destinationPath, List<Server> servers)
        {
            if (_backGroundWorkerDownload == null || _workerEvent == null || _downloadProgressInfo == null)
            {
                throw new ArgumentException("The constructor with async events parameters must be used");
            }

            Download(downloaderCollection, destinationPath, servers);
        }

        public void Download(List<DownloadItem> downloaderCollection, string destinationPath, Server server = null)
        {
            _downloadAsyncException = null;
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationToken token = tokenSource.Token;

            // Items are handled one at a time, and finished items are skipped so a retry resumes
            // where it stopped.
            foreach (DownloadItem item in downloaderCollection)
            {
                if (!item.Downloaded)
                {
                    if (_backGroundWorkerDownload != null)
                    {
                        // Progress is reported before each file starts.
                        _backGroundWorkerDownload.ReportProgress(_downloadProgressInfo, item);
                    }
                    string sasToken = SasTokenProvider.GetReadContainerTokenAsync(CONTAINERNAME, this._serialNumber, this._componentId).GetAwaiter().GetResult().SasToken;
                    string sourceUrl = item.Url + sasToken;
                    string dest = PathHelper.CombineUrl(destinationPath, item.RelativePath, item.Name);

                    if (_backGroundWorkerDownload != null)
                    {
                        // Blocks on the awaited download, so errors arrive through
                        // _downloadAsyncException rather than as exceptions.
                        DownloadFileAsync(sourceUrl, dest, token).GetAwaiter().GetResult();
                    }
                    else
                    {
                        DownloadFile(sourceUrl, dest);
                    }

                    // Worker cancellation is checked only after the current file finishes, and the
                    // item is left unmarked.
                    if (_backGroundWorkerDownload != null && _backGroundWorkerDownload.CancellationPending)
                    {
                        _workerEvent.Cancel = true;
                        return;
                    }

                    if (_downloadAsyncException != null && _downloadAsyncException.IsSasExpiredException())
                    {
                        _downloadAsyncException = null;

                        //Changes url and storage of the retrieving item
                        ChangeRetrievalStorage(item, server);

                        sasToken = SasTokenProvider.GetReadContainerTokenAsync(CONTAINERNAME, this._serialNumber, this._componentId).GetAwaiter().GetResult().SasToken;
                        sourceUrl = item.Url + sasToken;

                        if (_backGroundWorkerDownload != null)
                        {
                            DownloadFileAsync(sourceUrl, dest, token).GetAwaiter().GetResult();
                        }
                        else
                        {
                            DownloadFile(sourceUrl, dest);
                        }
                    }

                    if (_downloadAsyncException != null)
                    {
                        // Unlike the parallel path, a remaining error is thrown directly, which
                        // the server-list overload catches before trying the next server.
                        throw _downloadAsyncException;
                    }

                    item.Downloaded = true;
                    item.File = new DownloadFile(destinationPath, item);
                }
            }
        }

        public void Download(List<DownloadItem> downloaderCollection, string destinationPath, List<Server> servers)
        {
            // Same two-pass retry over servers as ExtractFilesAsync, but every exception is
            // treated alike, since the sequential Download returns normally on worker
            // cancellation.
            List<Exception> aggregateEx = new List<Exception>();
            int tries = 1;
            bool valid = false;
            while (tries < 3 && !valid)
            {
                foreach (Server server in servers)
                {
                    downloaderCollection.ForEach(d => { d.BaseUrl = server.Uri; d.RelativeUrl = server.StorageFiles; });

                    try
                    {
                        //gets the alternative storage as to change the url in case the current one is expired
                        Download(downloaderCollection, destinationPath, servers.FirstOrDefault(s => s.ServerId != server.ServerId));
                        _downloadAsyncException = null;
                        valid = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        aggregateEx.Add(e);
                        _downloadAsyncException = new AggregateException(aggregateEx);
                        valid = false;
                    }
                }

                tries++;
            }

            if (_downloadAsyncException != null)
            {
                throw _downloadAsyncException;
            }
        }


        public async Task DownloadFileAsync(string sourceUrl, string destination, CancellationToken cancellationToken)
        {
            // Only usable when a worker was supplied; callers without one use DownloadFile.
            if (_backGroundWorkerDownload == null)
            {
                throw new ArgumentNullException("BackgroundWorker must be not null");
            }

            try
            {
                // CreateDirectory does nothing when the folder already exists, so no existence
                // check is needed.
                Directory.CreateDirectory(Path.GetDirectoryName(destination));

                CloudBlockBlob blobReference = new CloudBlockBlob(new Uri(sourceUrl));

                // The blob download runs inside a timeout policy from HttpPolicyHelper, built with
                // the value 600, and receives the caller's cancellation token through it.
                var policy = HttpPolicyHelper.GetTimeoutPolicyAsync(600);

                // MD5 validation of the downloaded content stays enabled.
                var blobRequestOptions = new BlobRequestOptions {
                    DisableContentMD5Validation = false,
                    StoreBlobContentMD5 = false
                };

                await policy.ExecuteAsync(
                    async (token) =>
                    {
                        // FileMode.Create overwrites any file already at the destination.
                        await blobReference.DownloadToFileAsync(destination, FileMode.Create, null, blobRequestOptions, null, token);
                    }, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Every failure, cancellation included, is stored instead of thrown, so the caller
                // must check _downloadAsyncException after awaiting.
                _downloadAsyncException = ex;
            }
        }

        public void DownloadFile(string sourceUrl, string destination)
        {
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(destination)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(destination));
                }

                CloudBlockBlob blobReference = new CloudBlockBlob(new Uri(sourceUrl));

                var blobRequestOptions = new BlobRequestOptions
                {
                    DisableContentMD5Validation = false
                };

                var policy = HttpPolicyHelper.GetTimeoutPolicy(600);

                policy.Execute(() =>
                {
                    blobReference.DownloadToFile(destination, System.IO.FileMode.Create, null, blobRequestOptions);
                });

            }
            catch (Exception ex)
            {
                // Failures are wrapped with a message naming the source URL and destination,
                // keeping the cause as the inner exception.
                throw new Exception(MountDownloadExceptionMessage(sourceUrl, destination), ex);
            }
        }


        private void ChangeRetrievalStorage(DownloadItem item, Server server)
        {
            // Repoints the item at the given server's Uri and StorageFiles before its URL is read
            // again for the retry.
            item.BaseUrl = server.Uri;
            item.RelativeUrl = server.StorageFiles;
        }

        private string MountDownloadExceptionMessage(string sourceUrl, string destination)
        {
            // Message shared by the synchronous download and the completion-handler error path.
            return "Error when doing download.\nUrl Origin: " + sourceUrl + "\nDestination: " + destination;
        }

        private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // On worker cancellation, the web client's transfer is aborted and the DoWork args are
            // flagged cancelled.
            if (_backGroundWorkerDownload.CancellationPending)
            {
                _webClient.CancelAsync();
                _workerEvent.Cancel = true;
            }
        }

        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Every outcome ends by setting _autoResetEvent so a thread waiting on it can
            // continue; an error is recorded with its source and destination first.
            if (e.Cancelled)
            {
                _autoResetEvent.Set();
                return;
            }

            if (e.Error != null)
            {
                // The download must have been started with a DownloadInfo as its user state, or
                // this cast fails.
                DownloadInfo info = (DownloadInfo)e.UserState;
                _downloadAsyncException = new Exception(MountDownloadExceptionMessage(info.SourceUrl, info.Destination), e.Error);
                _autoResetEvent.Set();
                return;
            }
            
            _autoResetEvent.Set();
        }

        private void UnzipSingleFile(string source, string destFolder, string filePath)
        {
            // A missing archive is not an error; nothing is unpacked.
            if (!File.Exists(source))
            {
                return;
            }

            // A GUID-named folder under the system temp path keeps concurrent unpackings apart.
            Guid tempPath = Guid.NewGuid();
            var tempDestinationFolder = Path.Combine(Path.GetTempPath(), tempPath.ToString());

            if (!Directory.Exists(tempDestinationFolder))
            {
                Directory.CreateDirectory(tempDestinationFolder);
            }

            SymeZa.Zip.Descompactar(source, tempDestinationFolder, true);

            // After SymeZa.Zip.Descompactar runs, only the first file listed in the temp folder is
            // copied to filePath. An empty folder raises FileNotFoundException naming the archive.
            var tempFile = new DirectoryInfo(tempDestinationFolder).GetFiles().FirstOrDefault();

            if (tempFile == null)
            {
                throw new FileNotFoundException($"File: {source}");
            }

            // Overwrites any existing file at the destination.
            File.Copy(tempFile.FullName, filePath, true);

            // The temp folder and the archive are removed once the file is copied.
            Directory.Delete(tempDestinationFolder, true);
            File.Delete(source);
        }
    }
}
