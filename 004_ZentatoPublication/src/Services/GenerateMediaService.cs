/*
 * Runs a media-generation job inside a caller's BackgroundWorker. It downloads a product's
 * publication packages into a destination folder, copies local folders there, and packs that
 * folder. DownloadCompatibleComponents and PackMedia each start a nested BackgroundWorker and
 * block the calling thread on an AutoResetEvent until that worker's completion handler sets it.
 * Progress from the nested workers is copied into the shared PublicationProgressInfo and
 * re-reported through the outer worker, and cancelling the outer worker cancels the nested one.
 * Errors raised inside the nested workers are stored rather than thrown, and
 * GenerateMediaAsyncException exposes them for the caller to check after each blocking call.
 */
using Polly;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using Zentato.Publication.Entities;
using Zentato.Publication.Entities.Download;
using Zentato.Publication.Enums;
using Zentato.Publication.Helpers;
using Zentato.Publication.Process;
using Zentato.Publication.Providers;
using Zentato.Publication.Repositories;
using Zentato.Publication.Services.Download;
using Zentato.Publication.Workers.Download;
using Zentato.Security.Providers;
using SelroLin.Components.Entities;
using SelroLin.Components.Helpers;
using SelroLin.Components.Packer;
using SelroLin.ExceptionHandler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Zentato.Publication.Services
{
    public class GenerateMediaService
    {
        #region [ Constants ]
        private const string WEBAPIUSER = "<web-api-user>";
        private const string WEBAPIPSWD = "<web-api-password>";
        #endregion

        #region [ properties ]
        /// <summary>
        /// Root folder that the downloads, the folder copies and the Packer all write into or read
        /// from.
        /// </summary>
        private string _destFolder;
        private string _serialNumber;
        private int _componentId;

        /// <summary>
        /// The caller's outer worker and its DoWork args; progress reports and cancellation for the
        /// whole job flow through these two.
        /// </summary>
        private BackgroundWorker _worker;
        private DoWorkEventArgs _eventWorker;
        private PublicationProgressInfo _progressInfo;
        private PublicationsRepository _publicationsRepository;
        private ProductRepository _productRepository;
        private BackgroundWorker _downloadWorker;
        private BackgroundWorker _packerWorker;
        private List<PublicationPackageItem> _publicationsPackage;
        private LicenseProduct _product;
        /// <summary>
        /// Created unsignalled, so each WaitOne blocks until the matching completion handler calls
        /// Set.
        /// </summary>
        private AutoResetEvent _autoResetEventDonwload;
        private AutoResetEvent _autoResetEventPacker;

        /// <summary>
        /// Only the completion handlers assign this field and nothing resets it to null, so a
        /// failure stored during the download step is still visible after PackMedia.
        /// </summary>
        private Exception _generateMediaException;
        #endregion

        public Exception GenerateMediaAsyncException { get => _generateMediaException; }


        /// <summary>
        /// Sets the step to DownloadingComponents right away, so the outer worker shows that step
        /// before any download starts. Both repositories share one WebApiRequester built with the
        /// current auth header.
        /// </summary>
        public GenerateMediaService
        (
            string destFolder,
            LicenseProduct product,
            BackgroundWorker worker,
            DoWorkEventArgs e,
            PublicationProgressInfo progressInfo,
            string serialNumber,
            int componentId
        )
        {
            _destFolder = destFolder;
            _worker = worker;
            _eventWorker = e;
            _progressInfo = progressInfo;
            _progressInfo.Action = ePublicationSteps.DownloadingComponents;
            _product = product;

            _autoResetEventDonwload = new AutoResetEvent(false);
            _autoResetEventPacker = new AutoResetEvent(false);

            WebApiRequester webApiRequester = new WebApiRequester(eMediaType.Json, AuthHeaderProvider.GetAuthHeader());
            _productRepository = new ProductRepository(webApiRequester);
            _publicationsRepository = new PublicationsRepository(webApiRequester);
            _serialNumber = serialNumber;
            _componentId = componentId;
        }

        /// <summary>
        /// Packs _destFolder on a nested worker and returns only after
        /// Worker_RunPackerWorkerCompleted signals. Call it after the downloads and copies have
        /// filled the folder, then check GenerateMediaAsyncException.
        /// </summary>
        public void PackMedia()
        {
            _packerWorker = new BackgroundWorker();
            _packerWorker.DoWork += Worker_DoPackerWork;
            _packerWorker.RunWorkerCompleted += Worker_RunPackerWorkerCompleted;
            _packerWorker.WorkerReportsProgress = true;
            _packerWorker.ProgressChanged += Worker_PackerProgressChanged;
            _packerWorker.WorkerSupportsCancellation = true;

            _progressInfo.Action = ePublicationSteps.Packing;

            _packerWorker.RunWorkerAsync();

            // The packer completion handler sets this event whether the run was cancelled, failed
            // or succeeded, so this wait ends in all three cases.
            _autoResetEventPacker.WaitOne();
        }

        /// <summary>
        /// Unlike the download and pack steps, this creates no nested worker and no wait handle.
        /// The copy process gets the outer worker, its args and the progress info directly, and its
        /// target is a subfolder of _destFolder named by PathHelper.GetLastPath(folder).
        /// </summary>
        public void CopyFolder(string folder, int componentId, string componentType, List<string> ignoredRelativeDirectories, bool isBDataSystem, string bdataDir)
        {
            _progressInfo.Action = ePublicationSteps.SavingCopy;

            var process = new SystemCopyProcess(_worker, _eventWorker, _progressInfo, componentId, componentType, ignoredRelativeDirectories, isBDataSystem, bdataDir);
            process.BackupCopyFilesAsync(folder, Path.Combine(_destFolder, PathHelper.GetLastPath(folder)));
        }

        /// <summary>
        /// Fetches the package list, then downloads every package on a nested worker and blocks
        /// until its completion handler signals. The serialNumber argument is used only for the
        /// package lookup; the file downloads use the _serialNumber and _componentId given to the
        /// constructor.
        /// </summary>
        public void DownloadCompatibleComponents(int productId, string currentVersion, string serialNumber, int componentId)
        {
            _downloadWorker = new BackgroundWorker();
            _downloadWorker.DoWork += Worker_DoDownloadWork;
            _downloadWorker.RunWorkerCompleted += Worker_RunDownloadWorkerCompleted;
            _downloadWorker.WorkerReportsProgress = true;
            _downloadWorker.ProgressChanged += Worker_DownloadProgressChanged;
            _downloadWorker.WorkerSupportsCancellation = true;

            // load publication package
            LoadPublicationsPackage(productId, currentVersion, serialNumber, componentId);

            // LoadPublicationsPackage never sets this field, so only a failure stored by an
            // earlier worker run can be present here. Returning skips both the worker start and
            // the wait.
            if (_generateMediaException != null) { return; }

            _downloadWorker.RunWorkerAsync();

            // worker reset event
            _autoResetEventDonwload.WaitOne();
        }

        #region [ Async methods ]
        #region [ Download ]
        /// <summary>
        /// Runs on the nested download worker's thread. It first builds one PackageDownload per
        /// package, and each constructor fetches and parses that package's control list. It then
        /// downloads the packages in order and stops after the current one when either worker is
        /// cancelled.
        /// </summary>
        private void Worker_DoDownloadWork(object sender, DoWorkEventArgs e)
        {
            // If there is a copy component download donwload and apply copy
            if (_publicationsPackage == null || _publicationsPackage.Count == 0)
            {
                // An exception thrown here reaches Worker_RunDownloadWorkerCompleted as e.Error
                // and is stored there.
                throw new Exception("Cannot download components to generate copy");
            }

            List<PackageDownload> listaDownloadPacote = new List<PackageDownload>();

            foreach (PublicationPackageItem publicationPackageItem in _publicationsPackage)
            {
                PackageDownload download = new PackageDownload(publicationPackageItem, 0, 0, _serialNumber, _componentId);

                listaDownloadPacote.Add(download);

                // Reports 0 with no user state to the outer worker, once for each control list
                // loaded.
                _worker.ReportProgress(0);
            }

            //do download
            foreach (PublicationPackageItem item in _publicationsPackage)
            {
                // Each package produced one entry carrying its PublicationId, so First finds it.
                // If ids repeat, every package with that id reuses the first matching entry.
                PackageDownload packageDownload = listaDownloadPacote.Where(p => p.ComponentPublicationId == item.PublicationId).First();

                // download component
                DownloadBootstrapAsync(e, packageDownload).GetAwaiter().GetResult();

                if (_worker.CancellationPending || _downloadWorker.CancellationPending)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Handles reports from the nested download worker. When the state is a
        /// DownloadProgressInfo, its details are copied into the shared PublicationProgressInfo and
        /// re-reported through the outer worker. Any other report forwards 0 percent with the info
        /// unchanged.
        /// </summary>
        private void Worker_DownloadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A pending cancel on the outer worker cancels the nested worker, marks the outer
            // DoWork as cancelled, and drops this report.
            if (_worker.CancellationPending)
            {
                _downloadWorker.CancelAsync();
                _eventWorker.Cancel = true;
                return;
            }

            int percent = 0;

            if (e.UserState is DownloadProgressInfo)
            {
                percent = e.ProgressPercentage;
                var downloadProgressInfo = (DownloadProgressInfo)e.UserState;
                _progressInfo.Description = downloadProgressInfo.Description;
                _progressInfo.CurrentItem = downloadProgressInfo.CurrentItem;
                _progressInfo.Action = ePublicationSteps.DownloadingComponents;
                _progressInfo.Size = downloadProgressInfo.Size;
                _progressInfo.TotalItems = downloadProgressInfo.TotalItems;
            }

            _worker.ReportProgress(percent, _progressInfo);
        }

        /// <summary>
        /// Sets the download event in each outcome, so the wait in DownloadCompatibleComponents
        /// always ends. A cancelled run stores no exception.
        /// </summary>
        private void Worker_RunDownloadWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                _autoResetEventDonwload.Set();

                return;
            }

            if (e.Error != null)
            {
                // If the completion state is an UploadInfo, the error is wrapped with its source
                // URL and destination. A null state keeps the raw error.
                UploadInfo info = (UploadInfo)e.UserState;

                if (info != null)
                {
                    _generateMediaException = new Exception("Source: " + info.SourceUrl + "\nDest: " + info.Destination, e.Error);
                }
                else
                {
                    _generateMediaException = e.Error;
                }

                _autoResetEventDonwload.Set();

                return;
            }

            _autoResetEventDonwload.Set();
        }

        #endregion

        #region [ Packer ]
        /// <summary>
        /// Runs on the packer worker thread. The Packer reports through _packerWorker, so its
        /// progress reaches Worker_PackerProgressChanged, but it receives the outer DoWork args.
        /// </summary>
        private void Worker_DoPackerWork(object sender, DoWorkEventArgs e)
        {
            Packer packer = new Packer(_packerWorker, _eventWorker, new PackerProgressInfo());
            packer.Pack(_destFolder, _product);
        }

        private void Worker_PackerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_worker.CancellationPending)
            {
                _packerWorker.CancelAsync();
                _eventWorker.Cancel = true;
                return;
            }

            int percent = 0;

            if (e.UserState is PackerProgressInfo)
            {
                percent = e.ProgressPercentage;
                var packerProgressInfo = (PackerProgressInfo)e.UserState;

                // Only the percentage is shown, so a report of 42 becomes "42%"; no other packer
                // details are copied.
                _progressInfo.Description = string.Format("{0}%", e.ProgressPercentage);
                _progressInfo.Action = ePublicationSteps.Packing;
            }

            _worker.ReportProgress(percent, _progressInfo);
        }

        /// <summary>
        /// Follows the same rule as the download handler: the packer event is set in every outcome,
        /// so PackMedia returns.
        /// </summary>
        private void Worker_RunPackerWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                _autoResetEventPacker.Set();

                return;
            }

            if (e.Error != null)
            {
                _generateMediaException = e.Error;
                _autoResetEventPacker.Set();
                return;
            }

            _autoResetEventPacker.Set();
        }
        #endregion
        #endregion

        #region [ Private methods ]

        #region " Methods "
        /// <summary>
        /// Replaces _publicationsPackage without checking the result; a null or empty list makes
        /// Worker_DoDownloadWork throw.
        /// </summary>
        private void LoadPublicationsPackage(int productId, string currentVersion, string serialNumber, int componentId)
        {
            var publicationsPackage = _publicationsRepository.GetPublicationsPackage(productId, serialNumber, componentId, currentVersion);

            _publicationsPackage = publicationsPackage;
        }

        /// <summary>
        /// Handles one package in three phases, and each phase sets Action on the progress info.
        /// Comparing drops items whose file already exists at the destination with a matching MD5.
        /// Downloading fetches the rest. Reutilization copies each fetched file to the other paths
        /// that share its MD5. Between phases, only the outer worker's cancellation is checked.
        /// </summary>
        private async Task DownloadBootstrapAsync(DoWorkEventArgs e, PackageDownload packageDownload)
        {
            var donwloadProgressInfo = new DownloadProgressInfo
            {
                CurrentItem = 0,
                TotalItems = packageDownload.TotalFilesCount
            };

            // ItemsToDownload returns one item per MD5, so duplicate files are fetched once and
            // later copied by ReuseFiles.
            List<DownloadItem> downloadItems = packageDownload.ItemsToDownload.ToList();
            DownloadWorker downloaderItemWorker = new DownloadWorker(_downloadWorker, e, donwloadProgressInfo);

            donwloadProgressInfo.Action = eDownloadSteps.Comparing;
            // Items already present are removed from this local list only. They are the same
            // objects held by the PackageDownload, and they get Downloaded and File set.
            // DownloaderFilesToReuse needs File set to use an item as a copy source.
            downloaderItemWorker.RemoveExistingDownloaderItemsThatAreOnDestination(downloadItems, _destFolder);

            // worker cancel management
            if (_worker.CancellationPending)
            {
                return;
            }

            DownloadService dowloadSyncThreadAsync = new DownloadService
            (
                _downloadWorker,
                e,
                donwloadProgressInfo,
                0,
                0,
                _serialNumber,
                _componentId
            );


            donwloadProgressInfo.Action = eDownloadSteps.Downloading;
            // Skipped when every item was already present at the destination.
            if (downloadItems.Count > 0)
            {
                await dowloadSyncThreadAsync.ExtractDownloadFilesAsync(downloadItems, _destFolder).ConfigureAwait(false);
            }

            // worker cancel management
            if (_worker.CancellationPending)
            {
                return;
            }

            donwloadProgressInfo.Action = eDownloadSteps.Reutilization;
            // DownloaderFilesToReuse is read only now, after downloading, because it skips any
            // group whose first item has no File yet.
            downloaderItemWorker.ReuseFiles(packageDownload.DownloaderFilesToReuse, _destFolder);
        }
        #endregion

        #endregion
    }
}
