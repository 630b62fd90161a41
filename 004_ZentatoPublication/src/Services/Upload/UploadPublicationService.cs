/*
 * Runs a component's file upload on a second BackgroundWorker while the caller's publication
 * worker waits, and passes that inner worker's progress and cancellation back to the outer one.
 * Start stores the file list, launches Worker_DoWork and then blocks on an AutoResetEvent.
 * Worker_RunWorkerCompleted sets that event on every outcome. Worker_DoWork turns the list into
 * MD5-named upload items and gives them to UploadService for up to two upload-and-verify passes.
 * Each progress event goes through Worker_ProgressChanged, which copies the reported Uploaded flag
 * onto matching files, saves the control list at intervals and re-reports a translated
 * PublicationProgressInfo through the outer worker.
 */
using Zentato.Publication.DTOs;
using Zentato.Publication.Entities;
using Zentato.Publication.Entities.Upload;
using Zentato.Publication.Enums;
using Zentato.Publication.Extensions.Upload;
using Zentato.Publication.Helpers;
using Zentato.Publication.Providers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;


namespace Zentato.Publication.Services.Upload
{
    internal sealed class UploadPublicationService
    {
        #region Private Fields

        private const string CONTAINERNAME = "files";
        /// <summary>
        /// Inner worker that runs the upload. Its CancellationPending is checked together with the
        /// outer worker's at each step.
        /// </summary>
        private BackgroundWorker _worker;
        private ComponentFilesList _componentFilesList;
        /// <summary>
        /// Created unsignalled, so Start waits until the completed handler calls Set.
        /// </summary>
        private AutoResetEvent _workerSemaphore;
        private BackgroundWorker _publicationWorker;
        /// <summary>
        /// DoWork arguments of the outer worker. Cancellation is reported by setting Cancel here,
        /// so the outer publication run ends as cancelled.
        /// </summary>
        private DoWorkEventArgs _publicationWorkEvent;
        /// <summary>
        /// One instance is reused: each inner progress event overwrites its fields before it is
        /// reported again through the outer worker.
        /// </summary>
        private PublicationProgressInfo _publicationProgressInfo;
        /// <summary>
        /// Assigned only in the error branch of the completed handler.
        /// </summary>
        private Exception _uploadAsyncException;
        private readonly string _serialNumber;
        private readonly int _componentId;

        #endregion Private Fields

        #region Public Properties

        public ComponentFilesList ComponentFilesList => _componentFilesList;

        /// <summary>
        /// Read after Start returns to find out whether the inner worker ended with an error.
        /// </summary>
        public Exception UploadAsyncException => _uploadAsyncException;
        #endregion Public Properties

        #region Public Constructors
        /// <summary>
        /// The outer worker and its event args are only kept for forwarding progress and
        /// cancellation. This constructor starts no work.
        /// </summary>
        public UploadPublicationService(BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs, PublicationProgressInfo PublicationProgressInfo, string serialNumber, int componentId)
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
            _serialNumber = serialNumber;
            _componentId = componentId;
        }


        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Synchronous from the caller's point of view: the calling thread waits until the inner
        /// worker's completed handler signals, whether the run succeeded, failed or was cancelled.
        /// A failure is then found in UploadAsyncException rather than thrown here.
        /// </summary>
        public void Start(ComponentFilesList componentFilesList)
        {
            _componentFilesList = componentFilesList;
            _worker.RunWorkerAsync();
            _workerSemaphore.WaitOne();
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Maps each component file to one upload item whose Name and BlobName are both the file's
        /// MD5, so files with equal hashes target the same blob. Size comes from long.Parse on
        /// Lenght, which throws if that text is not a whole number.
        /// </summary>
        private List<UploaderItem> BuildPackageUpload(ComponentFilesList componentInfo)
        {
            List<UploaderItem> basePath = new List<UploaderItem>();
            foreach (ComponentFile file in componentInfo.ComponentFiles)
            {
                UploaderItem item = new UploaderItem() { Name = file.MD5, Size = long.Parse(file.Lenght), BlobName = file.MD5, Uploaded = file.Uploaded, BasePath = componentInfo.BasePath, Container = CONTAINERNAME, RelativePath = string.Empty };
                basePath.Add(item);
            }
            return basePath;
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // CurrentItem starts at the number of files already flagged as uploaded. For example,
            // with 40 of 100 flagged, progress resumes from 40 of 100.
            UploaderProgressInfo actualProgressInfo = new UploaderProgressInfo
            {
                Action = eUploadSteps.Uploading,
                CurrentItem = _componentFilesList.ComponentFiles.Where(c => c.Uploaded).Count(),
                TotalItems = _componentFilesList.ComponentFiles.Count()
            };

            List<UploaderItem> uploaderItems = BuildPackageUpload(_componentFilesList);
            UploadService uploadService = new UploadService(_worker, e, actualProgressInfo, _serialNumber, _componentId);
            // Counts upload-and-verify passes. The loop stops after the second pass even if blobs
            // are still missing.
            int tryFilesUpload = 0;

            bool filesUploaded = false;
            do
            {
                tryFilesUpload++;

                // UploadFiles throws once files still fail after its own retries. That exception
                // leaves DoWork at once and reaches the completed handler as e.Error, so a second
                // pass here only happens when the upload finished but the check found missing
                // blobs.
                uploadService.UploadFilesAsync(uploaderItems);
                filesUploaded = uploadService.CheckUploadedFiles(uploaderItems);

                // Cancellation is written to the outer worker's event args and the method returns
                // without throwing, so no error is reported for a cancelled run.
                if (_publicationWorker.CancellationPending || _worker.CancellationPending)
                {
                    _publicationWorkEvent.Cancel = true;
                    return;
                }
            }
            while (!filesUploaded && tryFilesUpload < 2);

            // Only when errors were collected but no aggregate was built yet: they are wrapped in
            // one AggregateException and written to a publication.log under a folder named by the
            // current date and time.
            if (uploadService.Exception == null && uploadService.Exceptions.Count > 0)
            {
                uploadService.Exception = new AggregateException(uploadService.Exceptions);

                string strDate = DateTime.Now.ToString("yyyy-MM-dd") + "_" + DateTime.Now.ToString("HH-mm-ss");
                PublisherLogHelper logHelper = new PublisherLogHelper(Path.Combine(PublicationService.BASETEMPFOLDER, strDate, "publication.log"));

                logHelper.Logs.Add(new PublisherLog()
                {
                    LogType = SelroLin.Components.Enums.eLogDataType.ErrorString,
                    Value = uploadService.Exception.ToString()
                });

                logHelper.Register();
            }

            // The thrown exception becomes e.Error in Worker_RunWorkerCompleted, where it is
            // stored in UploadAsyncException.
            if (!filesUploaded)
            {
                throw uploadService.Exception;
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Cancellation of either worker stops the inner worker and marks the outer run
            // cancelled. The event is still forwarded below.
            if (_publicationWorker.CancellationPending || _worker.CancellationPending)
            {
                _worker.CancelAsync();
                _publicationWorkEvent.Cancel = true;
            }

            if (e.UserState is UploaderProgressInfo)
            {
                UploaderProgressInfo uploaderProgress = (UploaderProgressInfo)e.UserState;

                // Every component file with the reported MD5 gets the flag, so duplicate-content
                // files are updated together.
                _componentFilesList.ComponentFiles.ForEach(c =>
                {
                    if (c.MD5 == uploaderProgress.MD5)
                    {
                        c.Uploaded = uploaderProgress.Uploaded;
                    }
                });

                // Writes the control list, with its current Uploaded flags, to the temp folder
                // under the request id.
                if (IsToSaveList(uploaderProgress))
                {
                    _componentFilesList.SaveControlList(PublicationService.BASETEMPFOLDER, _componentFilesList.RequestId.ToString());
                }

                if (uploaderProgress == null)
                    return;

                _publicationProgressInfo.CurrentItem = uploaderProgress.CurrentItem;

                // Only the Uploading and CheckingFiles steps are translated. Any other action
                // leaves the previous publication step in place.
                if (uploaderProgress.Action == eUploadSteps.Uploading)
                {
                    _publicationProgressInfo.Action = ePublicationSteps.UploadingFiles;
                }

                if (uploaderProgress.Action == eUploadSteps.CheckingFiles)
                {
                    _publicationProgressInfo.Action = ePublicationSteps.CheckingUploadedFiles;
                }

                _publicationProgressInfo.Description = uploaderProgress.Description;
                _publicationProgressInfo.Size = uploaderProgress.Size;
                _publicationProgressInfo.TotalItems = uploaderProgress.TotalItems;

                // The inner worker's percentage is passed on unchanged.
                _publicationWorker.ReportProgress(e.ProgressPercentage, _publicationProgressInfo);
            }
        }

        /// <summary>
        /// Each branch sets the semaphore, and this is what releases the thread blocked in Start.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                _workerSemaphore.Set();
            }
            else if (e.Error != null)
            {
                // When the user state is an UploadInfo, the error is wrapped with its source and
                // destination. Otherwise the error is stored as it is.
                UploadInfo info = (UploadInfo)e.UserState;

                if (info != null)
                {
                    _uploadAsyncException = new Exception("Source: " + info.SourceUrl + "\nDest: " + info.Destination, e.Error);
                }
                else
                {
                    _uploadAsyncException = e.Error;
                }

                _workerSemaphore.Set();
            }
            else
            {
                _workerSemaphore.Set();
            }
        }

        /// <summary>
        /// The save step is 5% of TotalItems, truncated. For example, with TotalItems 200 the step
        /// is (int)(200*0.05)=10, so saving happens at CurrentItem 10, 20 … 190 but not at 0 or
        /// 200. Requiring more than 99 items keeps the step at 5 or more, so the modulus never
        /// divides by zero.
        /// </summary>
        private bool IsToSaveList(UploaderProgressInfo uploaderProgress)
        {
            //Salvar a lista a cada iteração alenta o processo, então coloco essa condição para identificar quando é necessario salvar a lista
            //Para auxiliar no desenrolar do upload.
            return ((uploaderProgress.TotalItems != 0) &&
                (uploaderProgress.TotalItems > 99) &&
                (uploaderProgress.CurrentItem != 0) &&
                (uploaderProgress.CurrentItem != uploaderProgress.TotalItems) &&
                (uploaderProgress.CurrentItem % (int)(uploaderProgress.TotalItems * 0.05) == 0));
        }
        #endregion Private Methods

    }
}
