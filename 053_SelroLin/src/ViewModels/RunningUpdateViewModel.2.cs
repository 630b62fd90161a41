/*
 * Runs the download phase of an update on a BackgroundWorker that the constructor starts, and
 * exposes its status as bindable properties. The constructor reads the selected packages, the
 * product, paths and the serial number from the shared AppInfo store, then starts the work at
 * once. The work builds one download plan per package by comparing a saved control list with the
 * component's file list. It then downloads, checks and reuses each package's files before
 * finalizing into the installed product path. Progress reports go to one handler that merges
 * per-package counts into an overall percentage. Completion sets Done and Cancelled, or shows the
 * error and closes the main window.
 */
namespace SelroLin.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using File = System.IO.File;
    using System.Linq;
    using System.Resources;
    using System.Windows;
    using SelroLin.Components;
    using SelroLin.Components.Enums;
    using SelroLin.Infrastructure.App;
    using SelroLin.Infrastructure.Helpers;
    using SelroLin.Infrastructure.Managers;
    using SelroLin.Infrastructure.Observers;
    using SelroLin.Resources;
    using Symeza.DataAccess.Infrastructure;
    using Zentato.Entities;
    using Zentato.Entities.Enums;
    using Zentato.Publication.Entities;
    using Zentato.Publication.Entities.Download;
    using Zentato.Publication.Enums;
    using Zentato.Publication.Services.Download;
    using SelroLin.ControlsLibrary;
    using SelroLin.Components.Entities;
    using SelroLin.Components.Enums;
    using SelroLin.Components.Extensions;
    using Zentato.Publication.Workers.Download;

    public class RunningUpdateViewModel : ObservableObject
    {
        /// <summary>
        /// Overall count of files handled so far: the current report's CurrentItem plus the files
        /// of packages already finished, written only by the progress handler.
        /// </summary>
        private int _componentProgressCount = 0;
        /// <summary>
        /// Denominator of ProgressTotal. DoWork first sums the component file lists, then
        /// GetPackageDownloadUpdate replaces it with the sum of the plans' TotalFilesCount, clamped
        /// to at least 1.
        /// </summary>
        private int _totalFiles = 0;
        /// <summary>
        /// Files already counted when the current package starts. Example: package A has 40 files
        /// and B has 60. After A it holds 40, so a report of CurrentItem 15 inside B gives 55 and
        /// ProgressTotal 55.
        /// </summary>
        private int _progressOcurred = 0;
        private readonly string _pathToSave;
        private readonly string _productPath;
        private readonly string _serialNumber;
        /// <summary>
        /// Looks up localized status text using the name of a step enum value, so each reported
        /// Action needs a resource entry of the same name.
        /// </summary>
        private ResourceManager _resourceManger = new ResourceManager(typeof(UpdateResources));
        private List<PublicationPackageItem> _publicationPackages;
        private LicenseProduct _product;
        private string _productName;
        private string _componentName;
        private string _total;
        private int _progressTotal;
        private string _resultTotal;
        private int _progressComponent;
        private string _resultComponent;
        private bool _done;
        private bool _cancelled;
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// Creating the view model starts the download immediately, so AppInfo must already hold
        /// "SelectedComponents", "Product", "ComponentFilesLists" and the update config. Handlers
        /// are attached before RunWorkerAsync so no event is missed. WorkerReportsProgress must be
        /// true because ReportProgress throws otherwise.
        /// </summary>
        public RunningUpdateViewModel()
        {
            _publicationPackages = AppInfo.GetInstance().GetData<List<PublicationPackageItem>>("SelectedComponents");
            _product = AppInfo.GetInstance().GetData<LicenseProduct>("Product");
            _productPath = AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName;
            _productName = _product.Name;
            _componentName = string.Empty;
            _total = UpdateResources.Initializing;
            _pathToSave = AppInfo.GetInstance().ProductTempPath;
            _worker = new BackgroundWorker();
            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            _worker.WorkerReportsProgress = true;
            _worker.ProgressChanged += Worker_ProgressChanged;
            // Allows CancelAsync on the worker. The work loops poll CancellationPending and set
            // e.Cancel so the completion handler sees the run as cancelled.
            _worker.WorkerSupportsCancellation = true;
            _serialNumber = AppInfo.GetInstance().UpdateConfig.SerialNumber;
            _worker.RunWorkerAsync();
        }

        public List<PublicationPackageItem> PublicationPackages
        {
            get { return _publicationPackages; }
            set { _publicationPackages = value; }
        }

        public LicenseProduct Product
        {
            get { return _product; }
            set { _product = value; }
        }

        public string ProductName
        {
            get { return _productName;  }

            set
            {
                if (value != _productName)
                {
                    _productName = value;
                    this.RaisePropertyChanged(() => ProductName);
                }
            }
        }

        public string ComponentName
        {
            get { return _componentName; }

            set
            {
                if(_componentName != value)
                {
                    _componentName = value;
                    this.RaisePropertyChanged(() => ComponentName);
                }
            }
        }

        public string Total
        {
            get { return _total; }

            set
            {
                if (_total != value)
                {
                    _total = value;
                    this.RaisePropertyChanged(() => Total);
                }
            }
        }

        /// <summary>
        /// Private setter: only the progress handler changes the overall percentage.
        /// </summary>
        public int ProgressTotal
        {
            get { return _progressTotal; }

            private set
            {
                if (_progressTotal != value)
                {
                    _progressTotal = value;
                    this.RaisePropertyChanged(() => ProgressTotal);
                }
            }            
        }

        public string ResultTotal
        {
            get { return _resultTotal; }

            set
            {
                if (_resultTotal != value)
                {
                    _resultTotal = value;
                    this.RaisePropertyChanged(() => ResultTotal);
                }
            }
        }

        /// <summary>
        /// Private setter: the component percentage comes only from e.ProgressPercentage in the
        /// progress handler.
        /// </summary>
        public int ProgressComponent
        {
            get { return _progressComponent; }

            private set
            {
                if (_progressComponent != value)
                {
                    _progressComponent = value; ;
                    this.RaisePropertyChanged(() => ProgressComponent);
                }
            }
        }

        public string ResultComponent
        {
            get { return _resultComponent; }

            set
            {
                if (_resultComponent != value)
                {
                    _resultComponent = value;
                    this.RaisePropertyChanged(() => ResultComponent);
                }
            }
        }

        public bool Done
        {
            get { return _done; }

            set
            {
                if (_done != value)
                {
                    _done = value;
                    this.RaisePropertyChanged(() => Done);
                }
            }
        }

        /// <summary>
        /// Raises no change notification, so the completion handler sets it before Done, whose
        /// notification listeners react to.
        /// </summary>
        public bool Cancelled
        {
            get { return _cancelled; }

            set { _cancelled = value; }
        }

        /// <summary>
        /// Gives other code access to the running worker, for example to request cancellation.
        /// </summary>
        public BackgroundWorker Worker
        {
            get { return _worker; }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Measures the whole run; the elapsed time is logged after Finalize.
            var timer = Stopwatch.StartNew();
            var helper = new UpdateHelper(_pathToSave, PublicationPackages);

            UpdateLogLocal.GetInstance().Register(eUpdateActions.DownloadingFiles, UpdateResources.StartingDownload,
                                            true, DateTime.Now.ToLongTimeString());

            helper.CleanTempFolder();

            List<ComponentFilesList> componentFilesLists = AppInfo.GetInstance().GetData<List<ComponentFilesList>>("ComponentFilesLists");

            // Provisional total only; GetPackageDownloadUpdate overwrites _totalFiles with the
            // plan totals.
            foreach (ComponentFilesList componentFile in componentFilesLists)
            {
                _totalFiles += componentFile.ComponentFiles.Count;
            }

            var packageDownloadUpdateList = GetPackageDownloadUpdate();
            var progress = 0;

            // Both counters restart at zero so overall progress starts from the first package.
            _componentProgressCount = _progressOcurred = 0;

            string resultUpdate = string.Empty;

            foreach (var item in PublicationPackages)
            {
                // Returning with e.Cancel set skips Finalize and makes RunWorkerCompleted report
                // Cancelled.
                if(_worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Only visible packages are counted, but hidden ones are still processed. With
                // three packages and the first hidden, ResultTotal reads "0/2", then "1/2", then
                // "2/2".
                if (item.IsVisibleOnUI)
                {
                    progress++;
                }

                this.ResultTotal = string.Format("{0}/{1}",
                                            progress, 
                                            this.PublicationPackages.Where(c => c.IsVisibleOnUI).Count());

                // Plans are matched by publication id. A package without a plan (no component file
                // list was found for it) is skipped and not logged.
                var packageDownload = packageDownloadUpdateList.Where(p => p.ComponentPublicationId == item.PublicationId).FirstOrDefault();

                if (packageDownload != null)
                {
                    // A package with nothing to download skips DownloadBootstrap but is still
                    // logged as downloaded.
                    if (packageDownload.ItemsToDownload.Count() > 0)
                    {
                        this.ComponentName = item.ComponentName + " - " + packageDownload.TotalSize;
                        DownloadBootstrap(e, packageDownload, ConnectionUpManager.GetInstance().GetPublicationServers(item.PublicationId));

                        // DownloadBootstrap returns quietly on cancellation, so the flag is
                        // checked again here before any more work.
                        if(_worker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Carries the finished package's count forward so the next package's
                        // reports add to it instead of restarting the overall bar.
                        this._progressOcurred = _componentProgressCount;
                    }

                    resultUpdate = UpdateResources.Component + ": " + item.ComponentId + " - " + UpdateResources.Publication
                                        + ": " + item.PublicationId + " - " + UpdateResources.Version + ": " + item.PublicationVersion
                                       + " - " + UpdateResources.Total + ": " + packageDownload.TotalFilesCount;

                    UpdateLogLocal.GetInstance().Register(eUpdateActions.DownloadingFiles, UpdateResources.DonwloadedComponent,
                                          true, resultUpdate);   
                }
            }

            // A final report before Finalize. Its CurrentItem of 0 leaves the overall count at the
            // finished files, ResultComponent shows "0 / 1", and Total becomes the UpdateFinalize
            // text.
            var progressUpdate = new UpdateProgressInfo()
                                        {
                                            Action = eUpdateSteps.UpdateFinalize,
                                            CurrentItem = 0,
                                            TotalItems = 1,
                                            Description = UpdateResources.Wait,
                                            Size = 0
                                        };

            this._worker.ReportProgress(progressUpdate);

            // Runs only after every package has been downloaded without cancellation. It receives
            // the plans and the file lists so it can work against the installed product path.
            helper.Finalize(packageDownloadUpdateList, componentFilesLists, _productPath);

            resultUpdate = DateTime.Now.ToLongTimeString() + " - "
                           + UpdateResources.Duration + ": " + timer.Elapsed.ToString();

            UpdateLogLocal.GetInstance().Register(eUpdateActions.GeneralProcess, UpdateResources.Finalizing,
                                          true, resultUpdate);
        }

        /// <summary>
        /// The two branches differ only in the report type. Reports with no UserState, such as
        /// ReportProgress(0) in GetPackageDownloadUpdate, change nothing. The overall percentage
        /// uses integer division: 2 of 3 files gives 66. If no resource matches the Action name,
        /// GetString returns null and Total becomes null.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if(e.UserState is UpdateProgressInfo)
            {
                var progress = (UpdateProgressInfo)e.UserState;

                this.ComponentName = progress.Description;
                this.ProgressComponent = e.ProgressPercentage;
                this.ResultComponent = progress.CurrentItem.ToString() + " / " + progress.TotalItems.ToString();

                this._componentProgressCount = progress.CurrentItem + this._progressOcurred;
                this.ProgressTotal = (_componentProgressCount * 100) / this._totalFiles;
                this.Total = _resourceManger.GetString(progress.Action.ToString());
            }

            if(e.UserState is DownloadProgressInfo)
            {
                var progress = (DownloadProgressInfo)e.UserState;

                this.ComponentName = progress.Description;
                this.ProgressComponent = e.ProgressPercentage;
                this.ResultComponent = progress.CurrentItem.ToString() + " / " + progress.TotalItems.ToString();

                this._componentProgressCount = progress.CurrentItem + this._progressOcurred;
                this.ProgressTotal = (_componentProgressCount * 100) / this._totalFiles;
                this.Total = _resourceManger.GetString(progress.Action.ToString());
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here. Done is then never set, and the main
            // window is closed instead.
            if (e.Error != null)
            {
                MessageWindow.Show(e.Error, "SelroLin");
                System.Windows.Application.Current.MainWindow.Close();
                return;
            }

            if(e.Cancelled)
            {
                Cancelled = true;
            }

            // Done is set for both completed and cancelled runs, so listeners must check Cancelled
            // to tell them apart.
            Done = true;
        }

        /// <summary>
        /// Builds one PackageDownloadUpdate per package that has a component file list. It compares
        /// that list with the control list saved for the component, and also sets _totalFiles.
        /// </summary>
        private List<PackageDownloadUpdate> GetPackageDownloadUpdate()
        {
            var packageDownloadUpdateList = new List<PackageDownloadUpdate>();
            int totalFiles = 0;

            foreach (var item in PublicationPackages)
            {
                var componentId = item.ComponentId.ToString();

                // Configuration-type components store their control list under the library id plus
                // "_" plus the component id, for example "X_12" for library "X" and component 12.
                // Other components use the bare id.
                if (item.eComponentType == eComponentType.ComponentType_Configuration 
                    || item.eComponentType == eComponentType.ComponentType_Configuration_Common 
                    || item.eComponentType == eComponentType.ComponentType_Configuration_Library)
                {
                    componentId = AppInfo.GetInstance().GetData<string>("LibraryId") + "_" + componentId;
                }

                string updateFile = Path.Combine(AppInfo.GetInstance().UpdateControlListsPath, componentId);

                UpdateFilesList localUpdateFilesList = new UpdateFilesList();

                // If no control list was saved, a new default UpdateFilesList is used for the
                // comparison.
                if (File.Exists(updateFile))
                {
                    localUpdateFilesList = XmlObjectSerializer<UpdateFilesList>.Load(updateFile);
                }

                var componentFilesList = AppInfo.GetInstance().GetData<List<ComponentFilesList>>("ComponentFilesLists").FirstOrDefault(c => c.ComponentID == item.ComponentId);

                if (componentFilesList is object)
                {
                    var packageDownload = new PackageDownloadUpdate(componentFilesList, localUpdateFilesList, item, _worker);
                    packageDownloadUpdateList.Add(packageDownload);

                    totalFiles = totalFiles + packageDownload.TotalFilesCount;                    

                    // Sends a report with no state, which the progress handler ignores; this gives
                    // a progress event per built plan.
                    _worker.ReportProgress(0);

                    // On cancellation the partial list is returned before _totalFiles is updated.
                    // DoWork then sees the pending cancellation on its first loop pass and stops.
                    if(_worker.CancellationPending)
                    {
                        return packageDownloadUpdateList;
                    }

                    string result = UpdateResources.Component + ": " + localUpdateFilesList.ComponentName + 
                                        UpdateResources.Publication + ": " + localUpdateFilesList.PublicationId;

                    UpdateLogLocal.GetInstance().Register(eUpdateActions.DownloadingFiles, UpdateResources.ComparingLists,
                                            true, result);
                }
            }

            // The clamp keeps the progress handler's division by _totalFiles from dividing by zero
            // when the plans contain no files.
            _totalFiles = totalFiles <= 0 ? 1 : totalFiles;

            return packageDownloadUpdateList;
        }

        /// <summary>
        /// Runs three phases for one package, in order: check existing files, download, reuse. The
        /// same progress object goes to the worker helper and the download service. Setting
        /// progress.Action before each phase tags that phase's reports with the matching step name,
        /// which the progress handler turns into the Total text.
        /// </summary>
        private void DownloadBootstrap(DoWorkEventArgs e, PackageDownloadUpdate packageDownload, List<Server> publicationServers)
        {
            var result = UpdateResources.Publication + ": " + packageDownload.ComponentPublicationId;

            var progress = new DownloadProgressInfo
            {
                CurrentItem = 0,
                TotalItems = packageDownload.TotalFilesCount
            };

            // The same list object goes to the existence check and then to the download, so the
            // download sees whatever the check leaves in it.
            var publicationDownloaderFiles = packageDownload.ItemsToDownload.ToList();
            var workerDownloader = new DownloadWorker(this._worker, e, progress);

            progress.Action = eDownloadSteps.CheckExistingFiles;
            workerDownloader.RemoveExistingDownloaderItemsThatAreOnDestination(publicationDownloaderFiles, _pathToSave);

            // Returning here skips the log entry and the download. The caller checks
            // CancellationPending again to set e.Cancel.
            if(_worker.CancellationPending)
            {
                return;
            }

            UpdateLogLocal.GetInstance().Register(eUpdateActions.DownloadingFiles, UpdateResources.CheckingFilesDownloaded,
                                            true, result);

            var downloadService = new DownloadService(this._worker, e, progress, 0, 0, _serialNumber, 0);
            downloadService.Proxy = AppInfo.GetInstance().UpdateConfig.ProxyConfig.WebProxy;
            progress.Action = eDownloadSteps.Download;

            // The download service is called only when items remain after the check.
            if (publicationDownloaderFiles.Count > 0)
            {
                downloadService.DownloadFiles(publicationDownloaderFiles, _pathToSave, publicationServers);
            }

            // A cancellation during the download also skips the reuse step.
            if(_worker.CancellationPending)
            {
                return;
            }

            UpdateLogLocal.GetInstance().Register(eUpdateActions.DownloadingFiles, UpdateResources.DownloadingFiles,
                                            true, result);

            // Reuse runs even when nothing was downloaded, copying the plan's reusable files into
            // _pathToSave.
            progress.Action = eDownloadSteps.Reusing;
            workerDownloader.ReuseFiles(packageDownload.DownloaderFilesToReuse, _pathToSave);

            UpdateLogLocal.GetInstance().Register(eUpdateActions.ReusingFiles, UpdateResources.ReusingFiles,
                                       true, result);
        }
    }
}
