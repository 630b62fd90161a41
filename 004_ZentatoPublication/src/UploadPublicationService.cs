/*
 * Uploads a component's files on an inner BackgroundWorker while the caller blocks, relaying
 * progress and cancellation to an outer publication worker. Start stores the file list, launches
 * the inner worker and waits on an AutoResetEvent that Worker_RunWorkerCompleted sets on each of
 * its exit paths. DoWork builds one upload item per file and runs upload-then-check passes.
 * ProgressChanged marks files as uploaded by MD5, periodically saves the control list and copies
 * each report into the shared PublicationProgressInfo. A failure is exposed through
 * UploadAsyncException once Start returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Zentato.Publication.Entities;
using Zentato.Publication.Helpers;
using Zentato.Publication.Enums;
using SelroLin.Components.Enums;
using Zentato.Upload;
using Zentato.Upload.Entities;
using Zentato.Upload.Enums;

namespace Zentato.Publication
{
    public class UploadPublicationService
    {
        #region Atributos
        /// <summary>
        /// Container given to every upload item built here.
        /// </summary>
        private const string CONTAINERNAME = "files";

        private BackgroundWorker _worker;
        private ComponentFilesList _componentFilesList;
        /// <summary>
        /// Created unsignalled, so WaitOne in Start blocks until the completion handler calls Set.
        /// </summary>
        private AutoResetEvent _workerSemaphore;
        private BackgroundWorker _publicationWorker;
        /// <summary>
        /// Event args of the outer worker; setting its Cancel is how an upload cancellation reaches
        /// the publication.
        /// </summary>
        private DoWorkEventArgs _publicationWorkEvent;
        private PublicationProgressInfo _publicationProgressInfo;
        /// <summary>
        /// Filled only when DoWork throws; read by the caller after Start returns.
        /// </summary>
        private Exception _uploadAsyncException;
        public ComponentFilesList ComponentFilesList { get { return _componentFilesList; } }
        public Exception UploadAsyncException { get { return _uploadAsyncException; } }
        #endregion

        #region Construtor
        public UploadPublicationService(BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs, PublicationProgressInfo PublicationProgressInfo)
        {
            _publicationWorker = backgroundWorker;
            _publicationWorkEvent = doWorkEventArgs;
            _publicationProgressInfo = PublicationProgressInfo;
            _worker = new BackgroundWorker();
            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            _worker.WorkerReportsProgress = true;
            _worker.ProgressChanged += Worker_ProgressChanged;
            _worker.WorkerSupportsCancellation = true;
            _workerSemaphore = new AutoResetEvent(false);
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Blocks the calling thread until the inner worker completes, is cancelled or fails; the
        /// Uploaded flags in the list and UploadAsyncException carry the outcome.
        /// </summary>
        public void Start(ComponentFilesList componentFilesList)
        {
            _componentFilesList = componentFilesList;
            _worker.RunWorkerAsync();
            _workerSemaphore.WaitOne();
        }

        /// <summary>
        /// Both the item name and the blob name are the file's MD5, and RelativePath is empty, so
        /// all blobs sit flat in the container under their hash. long.Parse throws on a non-numeric
        /// Lenght, which fails DoWork.
        /// </summary>
        private List<UploaderItem> BuildPackageUpload(ComponentFilesList componentInfo)
        {
            List<UploaderItem> uploaderItems = new List<UploaderItem>();

            foreach (ComponentFile componentFile in componentInfo.ComponentFiles)
            {
                var uploaderItem = new UploaderItem
                {
                    Name = componentFile.MD5,
                    Size = long.Parse(componentFile.Lenght),
                    BlobName = componentFile.MD5,
                    Uploaded = componentFile.Uploaded,
                    BasePath = componentInfo.BasePath,
                    Container = CONTAINERNAME,
                    RelativePath = string.Empty
                };
                uploaderItems.Add(uploaderItem);
            }

            return uploaderItems;
        }

        #endregion

        #region Eventos

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Files already flagged Uploaded count as done, so with 30 of 120 flagged, progress
            // starts at CurrentItem 30, TotalItems 120.
            UploaderProgressInfo uploaderProgress = new UploaderProgressInfo
            {
                Action = eUploadSteps.UploadFiles,
                CurrentItem = _componentFilesList.ComponentFiles.Where(c => c.Uploaded).Count(),
                TotalItems = _componentFilesList.ComponentFiles.Count()
            };

            var uploaderItens = BuildPackageUpload(_componentFilesList);

            var uploadService = new UploadService(_worker, e, uploaderProgress);

            // At most two passes: a second upload runs only when the check after the first reports
            // files still missing.
            int i = 0;
            bool uploadEnd = false;
            do
            {
                i++;
                uploadService.UploadFilesAsync(uploaderItens);
                uploadEnd = uploadService.CheckUploadedFiles(uploaderItens);
                // Cancelling either worker marks the outer args cancelled and returns without
                // throwing.
                if (_publicationWorker.CancellationPending || _worker.CancellationPending)
                {
                    _publicationWorkEvent.Cancel = true;
                    return;
                }

            } while (!uploadEnd && i < 2);

            // Per-file errors are wrapped in one AggregateException only when no single Exception
            // was set, then written to publication.log in a timestamped folder under the temp
            // folder.
            if (uploadService.Exception == null && uploadService.Exceptions.Count > 0)
            {
                uploadService.Exception = new AggregateException(uploadService.Exceptions);

                var folderName = DateTime.Now.ToString("yyyy-MM-dd") + "_" + DateTime.Now.ToString("HH-mm-ss");
                var outputLogFolder = Path.Combine(PublicationService.BASETEMPFOLDER, folderName,
                                                   "publication.log");
                new PublisherLogHelper(outputLogFolder) { Logs = { new PublisherLog { LogType = eLogDataType.Error, Value = uploadService.Exception.ToString() } } }.Register();
            }

            // After two passes without every file confirmed, the exception reaches
            // Worker_RunWorkerCompleted as e.Error.
            if (!uploadEnd)
            {
                throw uploadService.Exception;
            }
        }

        void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_publicationWorker.CancellationPending || _worker.CancellationPending)
            {
                _worker.CancelAsync();
                _publicationWorkEvent.Cancel = true;
            }

            if (e.UserState is UploaderProgressInfo)
            {
                var uploaderProgress = (UploaderProgressInfo)e.UserState;

                // Every file sharing the reported MD5 gets the reported Uploaded flag.
                _componentFilesList.ComponentFiles.ForEach(c => { if (c.MD5 == uploaderProgress.MD5) c.Uploaded = uploaderProgress.Uploaded; });

                // Persists the Uploaded flags, which DoWork later counts to set the starting
                // CurrentItem.
                if (IsToSaveList(uploaderProgress))
                    _componentFilesList.SaveControlList(PublicationService.BASETEMPFOLDER, _componentFilesList.RequestId.ToString());

                if (uploaderProgress == null) return;

                _publicationProgressInfo.CurrentItem = uploaderProgress.CurrentItem;
                // Any other upload step leaves the previous publication Action in place.
                if (uploaderProgress.Action == eUploadSteps.UploadFiles)
                    _publicationProgressInfo.Action = ePublicationSteps.UploadingFiles;
                if (uploaderProgress.Action == eUploadSteps.CheckUploadedFiles)
                    _publicationProgressInfo.Action = ePublicationSteps.CheckingUploadedFiles;
                _publicationProgressInfo.Description = uploaderProgress.Description;
                _publicationProgressInfo.Size = uploaderProgress.Size;
                _publicationProgressInfo.TotalItems = uploaderProgress.TotalItems;

                // The inner percentage is relayed unchanged.
                _publicationWorker.ReportProgress(e.ProgressPercentage, _publicationProgressInfo);
            }
        }
        /// <summary>
        /// Each branch sets the semaphore, which releases the thread waiting in Start.
        /// </summary>
        void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                _workerSemaphore.Set();
                return;
            }

            if (e.Error != null)
            {
                // When the completion carries an UploadInfo, the error is wrapped with its source
                // and destination; otherwise it is stored as is.
                var uploadInfo = (UploadInfo)e.UserState;
                if (uploadInfo != null)
                    _uploadAsyncException = new Exception("Source: " + uploadInfo.SourceUrl + "\nDest: " + uploadInfo.Destination, e.Error);
                else
                    _uploadAsyncException = e.Error;

                _workerSemaphore.Set();

                return;
            }
            _workerSemaphore.Set();
        }

        /// <summary>
        /// Saves about every 5% of lists with more than 99 items, skipping the first and last item.
        /// For TotalItems 200 the step is (int)10, so saves happen at 10, 20 … 190. The 99 bound
        /// keeps the step at least 5, so the modulo never divides by zero.
        /// </summary>
        private bool IsToSaveList(UploaderProgressInfo uploaderProgress)
        {
            return
                uploaderProgress.TotalItems != 0 &&
                uploaderProgress.TotalItems > 99 &&
                uploaderProgress.CurrentItem != 0 &&
                uploaderProgress.CurrentItem != uploaderProgress.TotalItems &&
                uploaderProgress.CurrentItem % (int)(uploaderProgress.TotalItems * 0.05) == 0;
        }

        #endregion
    }
}
