/*
 * Builds an update media folder for one licensed product by downloading its compatible components
 * into a destination folder and then packing that folder. Work runs on two inner
 * BackgroundWorkers, one for downloading and one for packing, while DownloadCompatibleComponents
 * and PackMedia block the caller on an AutoResetEvent until the matching completion handler
 * signals it. Progress from the inner workers is copied into one shared PublicationProgressInfo
 * and forwarded through the caller's own worker, whose cancellation flag also stops the inner
 * workers. Failures are not thrown to the caller but stored for it to read through
 * GenerateMediaAsyncException after each blocking call.
 */
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Services;
using Zentato.Download;
using Zentato.Download.eNums;
using Zentato.Entities;
using Zentato.Entities.Enums;
using Zentato.Publication.Components;
using Zentato.Publication.Components.Process;
using Zentato.Publication.Entities;
using Zentato.Publication.Enums;
using Zentato.Publication.Process;
using Zentato.Publication.Repositories;
using SelroLin.Components.Comparer;
using SelroLin.Components.Entities;
using SelroLin.Components.Extensions;
using SelroLin.Components.Helpers;
using SelroLin.Components.Packer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace Zentato.Publication
{
    public class GenerateMediaService
    {
        private const string WEBAPIUSER = "<API_USER>";
        private const string WEBAPIPSWD = "<API_PASSWORD>";

        /// <summary>
        /// Creates a new handler on every read, attaching NetworkCredential only when at least one
        /// of the user or password constants is non-empty.
        /// </summary>
        private HttpClientHandler _handler
        {
            get
            {
                string user = WEBAPIUSER;
                string pass = WEBAPIPSWD;
                NetworkCredential credentials = null;
                if (!string.IsNullOrEmpty(user) || !string.IsNullOrEmpty(pass))
                {
                    credentials = new NetworkCredential(user, pass);
                }
                return new HttpClientHandler { Credentials = credentials };
            }
        }

        /// <summary>
        /// Holds the failure from the last load, download or pack step; callers check it after each
        /// blocking call because those methods report errors here instead of throwing.
        /// </summary>
        public Exception GenerateMediaAsyncException
        {
            get
            {
                return _generateMediaException;
            }
        }
        private string _destFolder;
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
        /// Signalled only by Worker_RunDownloadWorkerCompleted, on cancel, error and success alike,
        /// so the wait in DownloadCompatibleComponents always ends once the worker finishes.
        /// </summary>
        private AutoResetEvent _autoResetEventDonwload;
        /// <summary>
        /// Signalled only by Worker_RunPackerWorkerCompleted, in each of its three branches,
        /// releasing the wait in PackMedia.
        /// </summary>
        private AutoResetEvent _autoResetEventPacker;

        private Exception _generateMediaException;

        public GenerateMediaService(string destFolder, LicenseProduct product, BackgroundWorker worker, DoWorkEventArgs e, PublicationProgressInfo progressInfo)
        {
            this._destFolder = destFolder;
            this._worker = worker;
            this._eventWorker = e;
            this._progressInfo = progressInfo;
            _progressInfo.Action = ePublicationSteps.DownloadingComponents;

            this._product = product;
            _autoResetEventDonwload = new AutoResetEvent(false);
            _autoResetEventPacker = new AutoResetEvent(false);
            // One requester, built with the credential handler, is shared by both repositories.
            WebApiRequester webApiRequester = new WebApiRequester(eMediaType.eUpdate, _handler);
            _productRepository = new ProductRepository(webApiRequester);
            _publicationsRepository = new PublicationsRepository(webApiRequester);
}

        public void PackMedia()
        {
            _packerWorker = new BackgroundWorker();
            _packerWorker.DoWork += new DoWorkEventHandler(Worker_DoPackerWork);
            _packerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunPackerWorkerCompleted);
            _packerWorker.WorkerReportsProgress = true;
            _packerWorker.ProgressChanged += new ProgressChangedEventHandler(Worker_PackerProgressChanged);
            _packerWorker.WorkerSupportsCancellation = true;
            _progressInfo.Action = ePublicationSteps.Packing;

            _packerWorker.RunWorkerAsync();

            // Blocks until the packer completion handler sets the event; any packing error is then
            // in _generateMediaException.
            _autoResetEventPacker.WaitOne();
        }
        /// <summary>
        /// Copies a component folder into the destination, under the folder name that
        /// PathHelper.GetLastPath takes from the source path, and reports progress through the
        /// caller's worker as the SavingCopy step.
        /// </summary>
        public void CopyFolder(string folder, int componentId, string componentType, List<string> ignoredRelativeDirectories, bool isBDataSystem, string bdataDir)
        {

            _progressInfo.Action = ePublicationSteps.SavingCopy;
            var sysCpyProc = new SystemCopyProcess(_worker, _eventWorker, _progressInfo, componentId, componentType, ignoredRelativeDirectories, isBDataSystem, bdataDir);

            string dest = System.IO.Path.Combine(this._destFolder, PathHelper.GetLastPath(folder));

            sysCpyProc.BackupCopyFilesAsync(folder, dest);

        }
        public void DownloadCompatibleComponents(int productId, string currentVersion)
        {
            _downloadWorker = new BackgroundWorker();
            _downloadWorker.DoWork += new DoWorkEventHandler(Worker_DoDownloadWork);
            _downloadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunDownloadWorkerCompleted);
            _downloadWorker.WorkerReportsProgress = true;
            _downloadWorker.ProgressChanged += new ProgressChangedEventHandler(Worker_DownloadProgressChanged);
            _downloadWorker.WorkerSupportsCancellation = true;

            // The package list is fetched and filtered synchronously on the calling thread before
            // the worker starts; if that fails, the error is already stored and no download is
            // attempted.
            this.LoadPublicationsPackage(productId, currentVersion);
            if(this._generateMediaException != null)
            {
                return;
            }
            _downloadWorker.RunWorkerAsync();

            // Waits for the completion handler, which stores any download error before signalling.
            _autoResetEventDonwload.WaitOne();
        }

        private void Worker_DoDownloadWork(object sender, DoWorkEventArgs e)
        {
            // Throwing here is how an empty package reaches the caller: BackgroundWorker passes
            // the exception to the completed handler as e.Error, which stores it.
            if (_publicationsPackage == null || _publicationsPackage.Count == 0)
            {
                throw new System.Exception("Cannot download components to generate copy");
            }
            else
            {
                // One PackageDownload is built for every package before any download starts; each
                // is then matched back by publication id, and First throws if no match exists.
                List<PackageDownload> lstPackageDownload = new List<PackageDownload>();
                foreach (var item in _publicationsPackage)
                {
                    PackageDownload packetDownload = new PackageDownload(item);
                    lstPackageDownload.Add(packetDownload);
                    _worker.ReportProgress(0);
                }
                foreach (var item in _publicationsPackage)
                {
                    PackageDownload packageDownload = lstPackageDownload.Where(p => p.ComponentPublicationId == item.PublicationId).First();
                    DownloadBootstrap(e, packageDownload);

                    // Cancellation is checked only between packages, so a package already being
                    // downloaded finishes its bootstrap steps first.
                    if (_worker.CancellationPending || _downloadWorker.CancellationPending) { return; }
                }

            }
        }
        private void Worker_DownloadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A cancel request on the caller's worker is passed down to the download worker and
            // marked on the caller's event args, and this report is not forwarded.
            if (_worker.CancellationPending)
            {
                _downloadWorker.CancelAsync();
                _eventWorker.Cancel = true;
                return;
            }

            int percentageProgress = 0;
            // Only download reports carry item and size details; any other report is forwarded as
            // 0% with the shared info unchanged.
            if (e.UserState is Download.Entities.DownloadProgressInfo)
            {
                percentageProgress = e.ProgressPercentage;
                Download.Entities.DownloadProgressInfo downloadProgressInfo = (Download.Entities.DownloadProgressInfo)e.UserState;
                _progressInfo.Description = downloadProgressInfo.Description;

                _progressInfo.CurrentItem = downloadProgressInfo.CurrentItem;
                _progressInfo.Action = ePublicationSteps.DownloadingComponents;
                _progressInfo.Size = downloadProgressInfo.Size;
                _progressInfo.TotalItems = downloadProgressInfo.TotalItems;

            }
            _worker.ReportProgress(percentageProgress, _progressInfo);
        }
        private void Worker_RunDownloadWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled run stores no error, so the caller sees a null exception and must check
            // its own cancellation state.
            if (e.Cancelled)
            {
                _autoResetEventDonwload.Set();
                return;
            }

            if (e.Error != null)
            {
                var uploadInfo = (UploadInfo)e.UserState;
                if (uploadInfo != null)
                {
                    // Wraps the error with the source and destination of the failing transfer when
                    // the report carries them.
                    _generateMediaException = new Exception("Source: " + uploadInfo.SourceUrl + "\nDest: " + uploadInfo.Destination, e.Error);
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

        /// <summary>
        /// Packs the whole destination folder for the product, reporting through the packer worker
        /// and honouring cancellation from the caller's event args.
        /// </summary>
        private void Worker_DoPackerWork(object sender, DoWorkEventArgs e)
        {
            PackerProgressInfo packerProgressInfo = new PackerProgressInfo();
            SelroLin.Components.Packer.Packer packer = new Packer(_packerWorker, _eventWorker, packerProgressInfo);
            packer.Pack(this._destFolder,_product);
        }
        private void Worker_PackerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_worker.CancellationPending)
            {
                _packerWorker.CancelAsync();
                _eventWorker.Cancel = true;
                return;
            }

            int percentageProgress = 0;
            if( e.UserState is Update.Components.Entities.PackerProgressInfo)
            {
                percentageProgress = e.ProgressPercentage;
                var packerInfo = (Update.Components.Entities.PackerProgressInfo)e.UserState;
                // The description shows only the percentage, for example 42 becomes "42%".
                _progressInfo.Description = string.Format("{0}%", e.ProgressPercentage);
                _progressInfo.Action = ePublicationSteps.Packing;

            }
            _worker.ReportProgress(percentageProgress, _progressInfo);
        }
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

        /// <summary>
        /// Fetches the product's "Update" package list for the current version, filters it, and
        /// keeps only the publications tied to the newest program; each failure stores an exception
        /// and leaves _publicationsPackage unset.
        /// </summary>
        private void LoadPublicationsPackage(int productId, string currentVersion)
        {
            var publicationsPackage = _publicationsRepository.GetPublicationsPackage(null, productId, 0, currentVersion, "Update");

            if (publicationsPackage == null)
            {
                this._generateMediaException = new NullReferenceException("PublicationsPackage must be not null 1");
                return;
            }

            // Both filters remove items from the list in place, so later checks see the reduced
            // list.
            RemoveIncorretComponents(publicationsPackage, currentVersion);
            RemoveUnauthorizedPlugins(publicationsPackage, productId);

            if (publicationsPackage == null)
            {
                this._generateMediaException = new NullReferenceException("PublicationsPackage must be not null 2");
                return;
            }

            // Both a Program and an Installer component must survive filtering for the media to be
            // complete.
            if (publicationsPackage.Where(e => e.eComponentType == eComponentType.Program).Count() == 0)
            {
                this._generateMediaException = new Exception("Incomplete Publications. Missing Program Component 1");
                return;
            }

            if (publicationsPackage.Where(e => e.eComponentType == eComponentType.Installer).Count() == 0)
            {
                this._generateMediaException = new Exception("Incomplete Publications. Missing Installer Component 2");
                return;
            }

            int selectedProgramPublicationId = SetSelectedProgramPublicationId(publicationsPackage);
            if(selectedProgramPublicationId == 0)
            {
                this._generateMediaException = new Exception("Incomplete Publications. Missing Program Component 3");
                return;
            }

            // The stored list is narrowed to the publications that go with the chosen program.
            List<PublicationPackageItem> publicationsBySelectedProgram = publicationsPackage.GetPublicationsBySelectedProgram(selectedProgramPublicationId);
            this._publicationsPackage = publicationsBySelectedProgram;
        }
        /// <summary>
        /// Runs three steps for one package: drop items already present in the destination,
        /// download what remains, then copy reusable files into place. The caller's cancel flag is
        /// checked between steps.
        /// </summary>
        private void DownloadBootstrap(DoWorkEventArgs e, PackageDownload packageDownload)
        {
            Download.Entities.DownloadProgressInfo downloadProgressInfo = new Download.Entities.DownloadProgressInfo() { CurrentItem = 0, TotalItems = packageDownload.TotalFilesCount };
            List<Download.Entities.DownloadItem> downloaderItems = packageDownload.ItemsToDownload.ToList<Download.Entities.DownloadItem>();

            DownloadWorker downloadWorker = new DownloadWorker(_downloadWorker, e, downloadProgressInfo);
            downloadProgressInfo.Action = eDownloadSteps.Reusing;

            downloadWorker.RemoveExistingDownloaderItemsThatAreOnDestination(downloaderItems, _destFolder);

            if (_worker.CancellationPending) { return; }

            DownloadService downloadService = new DownloadService(_downloadWorker, e, downloadProgressInfo);
            downloadProgressInfo.Action = eDownloadSteps.Downloading;
            // Skips the download service when every item was already found at the destination.
            if (downloaderItems.Count > 0)
            {
                downloadService.ExtractDownloadFilesAsync(downloaderItems, _destFolder);
            }

            if (_worker.CancellationPending) { return; }

            downloadProgressInfo.Action = eDownloadSteps.ReusingInTheEnd;

            downloadWorker.ReuseFiles(packageDownload.DownloaderFilesToReuse, _destFolder);
        }
        /// <summary>
        /// Removes system plugins the product has no use right for; when the repository returns no
        /// rights at all, every system plugin is removed.
        /// </summary>
        private void RemoveUnauthorizedPlugins(List<PublicationPackageItem> publications, int productId)
        {
            List<PublicationPackageItem> publicationsToRemove = new List<PublicationPackageItem>();

            // This query is lazy over the same list, so items are gathered first and removed only
            // after enumeration ends; removing during the loop would throw
            // InvalidOperationException.
            IEnumerable<PublicationPackageItem> publicationPlugins = publications.Where(p => p.eComponentType == eComponentType.SystemPlugin);
            List<ProductUseRight> pluginsProduct = _productRepository.GetSystemPluginProducts(productId);

            if (pluginsProduct == null || pluginsProduct.Count == 0)
            {
                publicationsToRemove.AddRange(publicationPlugins);
            }
            else
            {
                foreach (var item in publicationPlugins)
                {
                    if (pluginsProduct == null || !pluginsProduct.Any(p => p.UseRightProductId == item.ComponentProductId))
                    {
                        publicationsToRemove.Add(item);
                    }
                }
            }
            publicationsToRemove.ForEach(p => { publications.Remove(p); });
        }

        /// <summary>
        /// Drops Language, SetupLauncher and UnRegistered components, then programs from a
        /// different year version, and finally every program except the highest version. For
        /// example, with currentVersion "2021.3.1", programs "2021.3.7" and "2021.3.2" are kept and
        /// "2021.2.9" removed; Skip(1) then removes "2021.3.2".
        /// </summary>
        private void RemoveIncorretComponents(List<PublicationPackageItem> publicationsPackage, string currentVersion)
        {
            List<PublicationPackageItem> publicationsToRemove = new List<PublicationPackageItem>();

            publicationsToRemove.AddRange(publicationsPackage.Where(p => p.eComponentType == eComponentType.Language));
            publicationsToRemove.AddRange(publicationsPackage.Where(p => p.eComponentType == eComponentType.SetupLauncher));
            publicationsToRemove.AddRange(publicationsPackage.Where(p => p.eComponentType == eComponentType.UnRegistered));

            foreach (var item in publicationsPackage.Where(p => p.eComponentType == eComponentType.Program))
            {
                if (!this.IsSameZentatoYearVersion(item.PublicationVersion, currentVersion))
                {
                    publicationsToRemove.Add(item);
                }
            }

            publicationsToRemove.ForEach(i => { publicationsPackage.Remove(i); });

            // ToList materialises the older versions before removal, so the list is not changed
            // while it is being enumerated.
            var lastestProgramLatestVersions = publicationsPackage.Where(p => p.eComponentType == eComponentType.Program).OrderByDescending(p => p.PublicationVersion, new ComparerVersion()).Skip(1).ToList<PublicationPackageItem>();
            lastestProgramLatestVersions.ForEach(i => { publicationsPackage.Remove(i); });
        }

        /// <summary>
        /// Returns the publication id of the highest-versioned program, or 0 when no Program item
        /// exists, which the caller treats as missing.
        /// </summary>
        public int SetSelectedProgramPublicationId(List<PublicationPackageItem> publicationsPackage)
        {
            // LINQ sorting is stable, so the version sort is the primary key and programs with
            // equal versions keep the newest-date-first order from the first sort.
            var result = publicationsPackage.Where(p => p.eComponentType == eComponentType.Program).OrderByDescending(p => p.PublicationDate).OrderByDescending(p => p.PublicationVersion, new ComparerVersion()).FirstOrDefault();

            if (result != null)
            {
                return result.PublicationId;
            }
            else
            {
                return 0;
            }

        }
        /// <summary>
        /// Compares only the first two dotted parts of each version, for example "2021.3.7" and
        /// "2021.3.1" both become "2021.3".
        /// </summary>
        private bool IsSameZentatoYearVersion(string version, string currentVersion)
        {
            string yearVersion = this.ParseToZentatoYearVersion(currentVersion);
           
            return this.ParseToZentatoYearVersion(version).CompareVersion(yearVersion) == 0;
        }
        private string ParseToZentatoYearVersion(string version)
        {
            string[] splitVersion = version.Split('.');
            // A version with fewer than two parts, such as "7", yields an empty string.
            if (splitVersion.Count() >= 2)
            {
                return string.Format("{0}.{1}", splitVersion[0], splitVersion[1]);
            }

            return string.Empty;
        }
    }
}
