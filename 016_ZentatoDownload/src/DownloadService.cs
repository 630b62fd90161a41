/*
 * Downloads a list of items into a destination folder in one of two ways: without a
 * BackgroundWorker it blocks on a plain WebClient per file, and with one it uses a single shared
 * DownloadWebClient whose async transfer is awaited on an AutoResetEvent. The two event handlers
 * pass state back to the waiting code: the completion handler stores any error in
 * _downloadAsyncException and signals the event, and the progress handler records bytes received
 * for stall detection and forwards worker cancellation. The Extract variants fetch a zip per item
 * and unpack its file into place. The overloads taking servers point every item at each server in
 * turn, retry, and aggregate the failures.
 */
using Zentato.Download.Components;
using Zentato.Download.Entities;
using Zentato.Download.Extensions;
using Zentato.Entities;
using SelroLin.Components.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Net;
using System.Threading;

namespace Zentato.Download
{
    public class DownloadService
    {
        private BackgroundWorker _backGroundWorkerDownload;
        /// <summary>
        /// Its Cancel flag is set whenever a worker cancellation stops a loop or an in-flight
        /// transfer.
        /// </summary>
        private DoWorkEventArgs _workerEvent;
        private DownloadProgressInfo _downloadProgressInfo;
        private DownloadWebClient _webClient;
        /// <summary>
        /// Signalled by the completion handler once per async transfer; DownloadFileAsync blocks on
        /// it. It starts unsignalled so the first wait really waits.
        /// </summary>
        private AutoResetEvent _autoResetEvent;
        /// <summary>
        /// Carries an error out of the completion handler, because the async transfer cannot throw
        /// into DownloadFileAsync; the item loops check it after each transfer.
        /// </summary>
        private Exception _downloadAsyncException;
        /// <summary>
        /// Last byte count from the progress handler; DownloadFileAsync compares successive
        /// readings to tell a stalled transfer from a slow one.
        /// </summary>
        private long _bytesReceived;

        /// <summary>
        /// Applied to a client before a transfer only when non-null.
        /// </summary>
        public WebProxy Proxy { get; set; }

        /// <summary>
        /// Without a worker only the synchronous paths work: the Async methods throw
        /// ArgumentException, and DownloadFiles falls back to DownloadFile.
        /// </summary>
        public DownloadService()
        {
            
        }

        /// <summary>
        /// Creates the one DownloadWebClient reused for every async transfer and wires both
        /// handlers to it once; transfers run one at a time, each awaited before the next starts.
        /// </summary>
        public DownloadService(BackgroundWorker worker, DoWorkEventArgs workerEvent, DownloadProgressInfo currentProgressInfo)
        {
            _backGroundWorkerDownload = worker;
            _workerEvent = workerEvent;
            _downloadProgressInfo = currentProgressInfo;

            _webClient = new DownloadWebClient();
            _webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
            _webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            _autoResetEvent = new AutoResetEvent(false);
            _downloadAsyncException = null;
        }

        #region Public

        /// <summary>
        /// Only checks that the worker constructor was used; the work itself runs synchronously on
        /// the calling thread.
        /// </summary>
        public void ExtractDownloadFilesAsync(List<DownloadItem> downloaderCollection, string destinationPath)
        {
            if (_backGroundWorkerDownload == null || _workerEvent == null || _downloadProgressInfo == null)
                throw new ArgumentException("The constructor with async events parameters must be used");

            ExtractDownloadFiles(downloaderCollection, destinationPath);
        }

        public void ExtractDownloadFilesAsync(List<DownloadItem> downloaderCollection, string destinationPath, List<Server> servers)
        {
            if (_backGroundWorkerDownload == null || _workerEvent == null || _downloadProgressInfo == null)
                throw new ArgumentException("The constructor with async events parameters must be used");

            ExtractDownloadFiles(downloaderCollection, destinationPath, servers);
        }

        /// <summary>
        /// Items already marked Downloaded are skipped, which lets a retry on another server resume
        /// where a failed pass stopped. Each item is fetched to its ZipName path, unpacked to its
        /// Name path, and only then marked done.
        /// </summary>
        public void ExtractDownloadFiles(List<DownloadItem> downloaderCollection, string destinationPath)
        {
            _downloadAsyncException = null;

            foreach (var item in downloaderCollection)
            {
                if (!item.Downloaded)
                {
                    if (_backGroundWorkerDownload != null)
                    {
                        _backGroundWorkerDownload.ReportProgress(_downloadProgressInfo, item);
                    }

                    var sourcePathAndFileName = item.Url;
                    var destinationPathAndFileName = EnsureInsideFolder(destinationPath, PathHelper.CombineUrl(destinationPath, item.RelativePath, item.Name));
                    var destinationPathAndZipFileName = EnsureInsideFolder(destinationPath, PathHelper.CombineUrl(destinationPath, item.RelativePath, item.ZipName));

                    if (_backGroundWorkerDownload != null)
                        DownloadFileAsync(sourcePathAndFileName, destinationPathAndZipFileName);
                    else
                        DownloadFile(sourcePathAndFileName, destinationPathAndZipFileName);

                    // The stored error is checked before cancellation here, so a failed transfer
                    // throws even when cancellation is pending.
                    if (_downloadAsyncException != null)
                        throw _downloadAsyncException;

                    if (_backGroundWorkerDownload != null && _backGroundWorkerDownload.CancellationPending)
                    {
                        _workerEvent.Cancel = true;
                        break;
                    }

                    // The zip is deleted after its file is copied into place.
                    UnzipSingleFile(destinationPathAndZipFileName, Path.GetDirectoryName(destinationPathAndZipFileName), destinationPathAndFileName);

                    if (_backGroundWorkerDownload != null && _backGroundWorkerDownload.CancellationPending)
                    {
                        _workerEvent.Cancel = true;
                        break;
                    }

                    item.Downloaded = true;
                    item.File = new DownloadFile(destinationPath, item);
                }
            }
        }

        /// <summary>
        /// Makes two passes over the server list (i takes 1 and 2), so servers A and B are tried A,
        /// B, A, B, stopping at the first one that completes every pending item. Each failure joins
        /// one growing list, and an AggregateException of all failures so far is thrown only if no
        /// attempt succeeded.
        /// </summary>
        public void ExtractDownloadFiles(List<DownloadItem> downloaderCollection, string destinationPath, List<Server> servers)
        {
            List<Exception> exceptions = new List<Exception>();

            for (int i = 1, c = 3; i < c; i++)
            {
                bool wasDownloaded = false;

                foreach (Server server in servers)
                {
                    // Points every item at this server, finished ones included; the inner pass
                    // skips finished items anyway.
                    downloaderCollection.ForEach(d =>
                    {
                        d.BaseUrl = server.Uri;
                        d.RelativeUrl = server.StorageFiles;
                    });

                    try
                    {
                        ExtractDownloadFiles(downloaderCollection, destinationPath);
                        // Clears the aggregate left by earlier failed servers so the final check
                        // does not throw after a success.
                        _downloadAsyncException = null;
                        wasDownloaded = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        exceptions.Add(ex);
                        _downloadAsyncException = new AggregateException(exceptions);
                        wasDownloaded = false;
                    }
                }

                //Server found
                if (wasDownloaded)
                    break;
            }

            if (_downloadAsyncException != null)
            {
                throw _downloadAsyncException;
            }
        }

        public void DownloadFilesAsync(List<DownloadItem> downloaderCollection, string destinationPath)
        {
            if (_backGroundWorkerDownload == null || _workerEvent == null || _downloadProgressInfo == null)
                throw new ArgumentException("The constructor with async events parameters must be used");

            DownloadFiles(downloaderCollection, destinationPath);
        }

        public void DownloadFilesAsync(List<DownloadItem> downloaderCollection, string destinationPath, List<Server> servers)
        {
            if (_backGroundWorkerDownload == null || _workerEvent == null || _downloadProgressInfo == null)
                throw new ArgumentException("The constructor with async events parameters must be used");

            DownloadFiles(downloaderCollection, destinationPath, servers);
        }

        /// <summary>
        /// Same loop as ExtractDownloadFiles, but each file is stored directly under its Name path.
        /// Here cancellation is checked before the stored error, so a cancelled pass breaks without
        /// throwing.
        /// </summary>
        public void DownloadFiles(List<DownloadItem> downloaderCollection, string destinationPath)
        {
            _downloadAsyncException = null;

            foreach (var item in downloaderCollection)
            {
                if (!item.Downloaded)
                {
                    if (_backGroundWorkerDownload != null)
                    {
                        _backGroundWorkerDownload.ReportProgress(_downloadProgressInfo, item);
                    }

                    string sourcePathAndFileName = item.Url;
                    string destinationPathAndFileName = EnsureInsideFolder(destinationPath, PathHelper.CombineUrl(destinationPath, item.RelativePath, item.Name));

                    if (_backGroundWorkerDownload != null)
                        DownloadFileAsync(sourcePathAndFileName, destinationPathAndFileName);
                    else
                        DownloadFile(sourcePathAndFileName, destinationPathAndFileName);

                    if (_backGroundWorkerDownload != null && _backGroundWorkerDownload.CancellationPending)
                    {
                        _workerEvent.Cancel = true;
                        break;
                    }

                    if (_downloadAsyncException != null)
                        throw _downloadAsyncException;

                    item.Downloaded = true;
                    item.File = new DownloadFile(destinationPath, item);
                }
            }
        }

        /// <summary>
        /// Same two-pass server retry as the Extract overload, wrapped around DownloadFiles.
        /// </summary>
        public void DownloadFiles(List<DownloadItem> downloaderCollection, string destinationPath, List<Server> servers)
        {
            List<Exception> exceptions = new List<Exception>();

            for (int i = 1, c = 3; i < c; i++)
            {
                bool wasDownloaded = false;

                foreach (Server server in servers)
                {
                    downloaderCollection.ForEach(d =>
                    {
                        d.BaseUrl = server.Uri;
                        d.RelativeUrl = server.StorageFiles;
                    });

                    try
                    {
                        DownloadFiles(downloaderCollection, destinationPath);
                        _downloadAsyncException = null;
                        wasDownloaded = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        exceptions.Add(ex);
                        _downloadAsyncException = new AggregateException(exceptions);
                        wasDownloaded = false;
                    }
                }

                //Server found
                if (wasDownloaded)
                    break;
            }

            if (_downloadAsyncException != null)
            {
                throw _downloadAsyncException;
            }
        }

        /// <summary>
        /// Starts the transfer and blocks until the completion handler signals. A transfer error is
        /// not thrown here but left in _downloadAsyncException; only setup failures and the stall
        /// timeout throw, wrapped with the source and destination.
        /// </summary>
        public void DownloadFileAsync(string sourceUrl, string destination)
        {
            // Thrown before the try block, so it is not wrapped.
            if (_backGroundWorkerDownload == null)
                throw new ArgumentNullException("BackgroundWorker must be not null");

            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(destination)))
                    Directory.CreateDirectory(Path.GetDirectoryName(destination));

                if (Proxy != null)
                    _webClient.Proxy = Proxy;

                _bytesReceived = 0;
                // The DownloadInfo rides along as UserState so the completion handler can name the
                // failed file.
                _webClient.DownloadFileAsync(new Uri(sourceUrl), destination, new DownloadInfo { SourceUrl = sourceUrl, Destination = destination });

                //WebClient applies no timeout to async requests, so a transfer that
                //receives nothing for TimeOut is cancelled here and fails
                for (long received = 0; !_autoResetEvent.WaitOne(_webClient.TimeOut); received = _bytesReceived)
                {
                    // At each wait that lasts a full TimeOut, the count seen at the previous
                    // timeout is compared with the current one. If nothing arrived before the
                    // first timeout it fails at once. If the count reads 500 at the first timeout
                    // and still 500 at the second, the second fails.
                    if (received == _bytesReceived)
                    {
                        _webClient.CancelAsync();
                        // Waits for the completion handler to acknowledge the cancel before
                        // throwing, so the event is not left signalled for the next transfer.
                        _autoResetEvent.WaitOne();
                        throw new WebException("The operation has timed out.", WebExceptionStatus.Timeout);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MountDownloadExceptionMessage(sourceUrl, destination), ex);
            }
        }

        public void DownloadFile(string sourceUrl, string destination)
        {
            try
            {
                // A fresh client per call, disposed afterwards; unlike the async path, a failed
                // transfer throws directly from here.
                using (WebClient client = new WebClient())
                {
                    if (!Directory.Exists(Path.GetDirectoryName(destination)))
                        Directory.CreateDirectory(Path.GetDirectoryName(destination));

                    if (Proxy != null)
                        client.Proxy = Proxy;

                    client.DownloadFile(sourceUrl, destination);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MountDownloadExceptionMessage(sourceUrl, destination), ex);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Resolves both paths to full form and requires the target to start with the base folder
        /// plus a trailing separator, compared case-insensitively; the separator keeps a sibling
        /// such as C:\dl2 from matching base C:\dl. An empty base means the current directory. For
        /// example, base C:\dl and path C:\dl\..\x resolve to C:\x and throw IOException. Returns
        /// the path as given, not its full form.
        /// </summary>
        private static string EnsureInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Path outside of destination folder: " + path);

            return path;
        }

        private string MountDownloadExceptionMessage(string sourceUrl, string destination)
        { 
            return "Error when doing download.\nUrl Origin: " + sourceUrl + "\nDestination: " + destination;
        }

        /// <summary>
        /// Stores the count for stall detection, and on worker cancellation aborts the transfer and
        /// marks the worker event cancelled.
        /// </summary>
        private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            _bytesReceived = e.BytesReceived;

            //If the background operation has been cancelled then
            //cancel the asynchronous operation
            if (_backGroundWorkerDownload.CancellationPending)
            {
                _webClient.CancelAsync();
                _workerEvent.Cancel = true;
            }
        }

        /// <summary>
        /// Every branch signals the event so DownloadFileAsync always wakes; only the error branch
        /// records an exception, so cancelled or timed-out transfers leave it unchanged.
        /// </summary>
        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            //Check if the download was cancelled
            if (e.Cancelled)
            {
                _autoResetEvent.Set();
                return;
            }

            //Check if an error has occured
            if (e.Error != null)
            {
                DownloadInfo info = (DownloadInfo)e.UserState;
                _downloadAsyncException = new Exception(MountDownloadExceptionMessage(info.SourceUrl, info.Destination), e.Error);
                _autoResetEvent.Set();
                return;
            }

            _autoResetEvent.Set();
        }

        /// <summary>
        /// A missing zip returns silently, so the caller still marks the item downloaded. The
        /// archive is unpacked into a fresh temp folder named by a GUID, and its first file is
        /// copied over filePath; the temp folder and the zip are then deleted.
        /// </summary>
        private void UnzipSingleFile(string source, string destFolder, string filePath)
        {
            if (!File.Exists(source))
                return;

            var guid = Guid.NewGuid();
            string tempFolder = System.IO.Path.Combine(Path.GetTempPath(), guid.ToString());

            if (!Directory.Exists(tempFolder))
                Directory.CreateDirectory(tempFolder);

            SymeZa.Zip.Descompactar(source, tempFolder, true);

            // Only files at the top level of the temp folder are considered; an empty result
            // throws.
            FileInfo file = new DirectoryInfo(tempFolder).GetFiles().FirstOrDefault();
            if (file == null)
                throw new FileNotFoundException("File: " + source);

            //Copy file to folder destination
            File.Copy(file.FullName, filePath, true);

            //Remove temp data
            Directory.Delete(tempFolder, true);
            File.Delete(source);
        }

        #endregion
    }
}
