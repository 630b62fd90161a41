/*
 * Drives an update search for the current program. StartChecking resets the progress and list
 * state and passes the force flag to a BackgroundWorker, whose DoWork runs SearchForUpdates off
 * the calling thread and returns the publications that still need updating. SearchForUpdates
 * stores its intermediate results in the AppInfo singleton: whether a full check was done, the
 * downloaded control lists, the publication list and its visible count. Worker_RunWorkerCompleted
 * then turns the result or the error into the Updates collection, the description and the
 * visibility flags, reading back the FORCEUPDATE flag that SearchForUpdates stored. Most
 * properties raise change notifications only when their value actually changes.
 */
using SelroLin.Components;
using SelroLin.Components.Enums;
using SelroLin.ExceptionHandler;
using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.Managers;
using SelroLin.Infrastructure.Observers;
using SelroLin.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using Zentato.Publication.Repositories;
using Zentato.Security.Providers;

namespace SelroLin.ViewModels
{
    /// <summary>
    /// View model for the update search screen. Everything except the product name and loading text
    /// starts collapsed. StartChecking runs the search on Worker; Done turns true when it ends,
    /// HasUpdate when it found publications to update, and SelectedComponents holds the visible ones.
    /// </summary>
    public class UpdatesViewModel : ObservableObject
    {
        /// <summary>
        /// Created once in the constructor and reused for every search; StartChecking's IsBusy
        /// check keeps it to one search at a time.
        /// </summary>
        private readonly BackgroundWorker _worker;
        private bool _done;
        private bool _hasUpdate;
        private bool _isIndeterminateProgress;
        private string _forceUpdate;
        private bool _forceUpdateValue;
        private int _progress;
        private string _productName;
        private string _description;
        private string _progressStatus;
        private string _close;
        private string _btnUpdateContent;
        private string _btnForceCheckContent;
        private string _fullCheckInformation;
        private Visibility _btnUpdateVisibility;
        private Visibility _btnForceCheckVisibility;
        private Visibility _btnCloseVisibility;
        private Visibility _listUpdatesVisibility;
        private Visibility _forceCheckUpdateVisibility;
        private Visibility _fullCheckInfoVisibility;
        private Visibility _progressVisibility;
        private ObservableCollection<UpdateViewModel> _updates;
        private List<UpdateViewModel> _selectedComponents;

        public BackgroundWorker Worker => _worker;

        public bool Done
        {
            get => _done;
            set
            {
                if (value != _done)
                {
                    _done = value;
                    RaisePropertyChanged(() => Done);
                }
            }
        }

        public bool HasUpdate
        {
            get => _hasUpdate;
            set
            {
                if (value != _hasUpdate)
                {
                    _hasUpdate = value;
                    RaisePropertyChanged(() => HasUpdate);
                }
            }
        }

        public bool IsIndeterminateProgress
        {
            get => _isIndeterminateProgress;
            set
            {
                if (!value.Equals(_isIndeterminateProgress))
                {
                    _isIndeterminateProgress = value;
                    RaisePropertyChanged(() => IsIndeterminateProgress);
                }
            }
        }
        public string ForceUpdate
        {
            get => _forceUpdate;
            set
            {
                if (value != _forceUpdate)
                {
                    _forceUpdate = value;
                    RaisePropertyChanged(() => ForceUpdate);
                }
            }
        }

        public bool ForceUpdateValue
        {
            get => _forceUpdateValue;
            set
            {
                if (!value.Equals(_forceUpdateValue))
                {
                    _forceUpdateValue = value;
                    RaisePropertyChanged(() => ForceUpdateValue);
                    // Turning the flag on shows both the force-check button and the full-check
                    // information, and turning it off collapses both; assigning the current value
                    // again changes neither.
                    if (_forceUpdateValue) 
                    { 
                        BtnForceCheckVisibility = Visibility.Visible;
                        FullCheckInfoVisibility = Visibility.Visible;
                    }
                    if (!_forceUpdateValue)
                    { 
                        BtnForceCheckVisibility = Visibility.Collapsed;
                        FullCheckInfoVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        public int Progress
        {
            get => _progress;
            set
            {
                if (!value.Equals(_progress))
                {
                    _progress = value;
                    RaisePropertyChanged(() => Progress);
                }
            }
        }

        public string ProductName
        {
            get => _productName;
            set
            {
                if (value != _productName)
                {
                    _productName = value;
                    RaisePropertyChanged(() => ProductName);
                }
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (value != _description)
                {
                    _description = value;
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        public string ProgressStatus
        {
            get => _progressStatus;
            set
            {
                if (value != _progressStatus)
                {
                    _progressStatus = value;
                    RaisePropertyChanged(() => ProgressStatus);
                }
            }
        }

        public string Close
        {
            get => _close;
            set
            {
                if (value != _close)
                {
                    _close = value;
                    RaisePropertyChanged(() => Close);
                }
            }
        }

        public string BtnUpdateContent
        {
            get => _btnUpdateContent;
            set
            {
                if (value != _btnUpdateContent)
                {
                    _btnUpdateContent = value;
                    RaisePropertyChanged(() => BtnUpdateContent);
                }
            }
        }
        public string BtnForceCheckContent
        {
            get => _btnForceCheckContent;
            set
            {
                if (value != _btnForceCheckContent)

                {
                    _btnForceCheckContent = value;
                    RaisePropertyChanged(() => BtnForceCheckContent);
                }
            }
        }
        public string FullCheckInformation
        {
            get => _fullCheckInformation;
            set
            {
                if (value != _fullCheckInformation)

                {
                    _fullCheckInformation = value;
                    RaisePropertyChanged(() => FullCheckInformation);
                }
            }
        }

        public Visibility BtnUpdateVisibility
        {
            get => _btnUpdateVisibility;
            set
            {
                if (!value.Equals(_btnUpdateVisibility))
                {
                    _btnUpdateVisibility = value;
                    RaisePropertyChanged(() => BtnUpdateVisibility);
                }
            }
        }
        public Visibility BtnForceCheckVisibility
        {
            get => _btnForceCheckVisibility;
            set
            {
                if (!value.Equals(_btnForceCheckVisibility))
                {
                    _btnForceCheckVisibility = value;
                    RaisePropertyChanged(() => BtnForceCheckVisibility);
                }
            }
        }

        public Visibility BtnCloseVisibility
        {
            get => _btnCloseVisibility;
            set
            {
                if (!value.Equals(_btnCloseVisibility))
                {
                    _btnCloseVisibility = value;
                    RaisePropertyChanged(() => BtnCloseVisibility);
                }
            }
        }

        public Visibility ListUpdatesVisibility
        {
            get => _listUpdatesVisibility;
            set
            {
                if (!value.Equals(_listUpdatesVisibility))
                {
                    _listUpdatesVisibility = value;
                    RaisePropertyChanged(() => ListUpdatesVisibility);
                }
            }
        }
        public Visibility ForceCheckUpdateVisibility
        {
            get => _forceCheckUpdateVisibility;
            set
            {
                if (!value.Equals(_forceCheckUpdateVisibility))
                {
                    _forceCheckUpdateVisibility = value;
                    // The full-check text follows this visibility only while _forceUpdateValue is
                    // true and is collapsed otherwise: flag true with Visible gives Visible, flag
                    // false gives Collapsed whatever the value. The backing field is written
                    // directly, so this path raises no FullCheckInfoVisibility notification.
                    _fullCheckInfoVisibility = _forceUpdateValue ? value : Visibility.Collapsed;
                    RaisePropertyChanged(() => ForceCheckUpdateVisibility);
                }
            }
        }

        public Visibility FullCheckInfoVisibility
        {
            get => _fullCheckInfoVisibility;
            set
            {
                if (!value.Equals(_fullCheckInfoVisibility))
                {
                    _fullCheckInfoVisibility = value;
                    RaisePropertyChanged(() => FullCheckInfoVisibility);
                }
            }
        }
        public Visibility ProgressVisibility
        {
            get => _progressVisibility;
            set
            {
                if (!value.Equals(_progressVisibility))
                {
                    _progressVisibility = value;
                    RaisePropertyChanged(() => ProgressVisibility);
                }
            }
        }

        public ObservableCollection<UpdateViewModel> Updates
        {
            get => _updates;
            set
            {
                if (value != _updates)
                {
                    // Beta versions come first, because descending order puts true before false,
                    // and then components are sorted by name; a null value becomes an empty
                    // collection.
                    var orderedUpdates = value?.OrderByDescending(x => x.IsBetaVersion).ThenBy(x => x.ComponentName);
                    // A new collection is always stored, so the instance read back from Updates is
                    // never the one assigned, and later changes to the passed-in collection are
                    // not reflected.
                    _updates = orderedUpdates is not null ? new ObservableCollection<UpdateViewModel>(orderedUpdates) : new ObservableCollection<UpdateViewModel>();
                    RaisePropertyChanged(() => Updates);
                }
            }
        }

        public List<UpdateViewModel> SelectedComponents
        {
            get => _selectedComponents;
            set
            {
                if (value != _selectedComponents)
                {
                    _selectedComponents = value;
                    RaisePropertyChanged(() => SelectedComponents);
                }
            }
        }

        public UpdatesViewModel()
        {
            // A missing configuration or product leaves the name null rather than throwing.
            _productName = AppInfo.GetInstance().GetData<LicenseProduct>(AppInfo.PRODUCT)?.Name;
            _description = UpdateResources.LoadingUpdate;
            _btnUpdateContent = UpdateResources.Update;
            _btnForceCheckContent = UpdateResources.Check;
            _close = UpdateResources.Close;
            _listUpdatesVisibility = Visibility.Collapsed;
            _progressVisibility = Visibility.Collapsed;
            _forceCheckUpdateVisibility = Visibility.Collapsed;
            _btnUpdateVisibility = Visibility.Collapsed;
            _btnForceCheckVisibility = Visibility.Collapsed;
            _fullCheckInfoVisibility = Visibility.Collapsed;

            // The handlers are attached here once, so repeated StartChecking calls reuse the same
            // wiring.
            _worker = new BackgroundWorker();
            // The argument is the bool given to RunWorkerAsync, and the returned list becomes
            // e.Result for the completed handler; an exception thrown inside SearchForUpdates
            // reaches that handler as e.Error.
            _worker.DoWork += (sender, e) => e.Result = SearchForUpdates((bool)e.Argument);
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        /// <summary>
        /// A check already running is left to finish. A forced check compares every file of the
        /// components against their lists, not only their versions.
        /// </summary>
        public void StartChecking(bool forceChecking)
        {
            // BackgroundWorker throws InvalidOperationException on RunWorkerAsync while busy, so a
            // second call returns here without touching any UI state.
            if (_worker.IsBusy)
                return;

            // Done is cleared and indeterminate progress is shown before the worker starts, and
            // the list stays hidden until the completed handler decides on it.
            Done = false;
            IsIndeterminateProgress = true;
            ProgressVisibility = Visibility.Visible;
            ListUpdatesVisibility = Visibility.Collapsed;
            Description = UpdateResources.LoadingUpdate;
            _worker.RunWorkerAsync(forceChecking);
        }

        /// <summary>
        /// The publications of the current program that are newer than the installed lists, with
        /// their control lists kept in AppInfo (ComponentFilesLists) for the download. Without the
        /// installed lists, or when forced, the files themselves are compared and ForceUpdate is set.
        /// </summary>
        public List<PublicationPackageItem> SearchForUpdates(bool forceChecking)
        {
            var publicationsPackage = PublicationsHelper.GetPublicationsPackages(forceChecking);
            // With no packages the method returns before writing anything to AppInfo, so
            // FORCEUPDATE and the other entries keep whatever an earlier search stored.
            if (publicationsPackage == null || publicationsPackage.Count == 0)
                return new List<PublicationPackageItem>();

            // Runs on the whole package list, before it is narrowed to the current program.
            RealsceneAndRenderUpFix.Execute(publicationsPackage);

            // From here on, only the publications matching the current program's publication id
            // are considered.
            var programId = PublicationsHelper.GetCurrentProgramPublicationId(publicationsPackage);
            var publications = PublicationsHelper.GetPublicationsPackagesByProgramId(publicationsPackage, programId);

            // A full check is chosen when it is forced, when no update lists are installed, or
            // when IsMissingUpdateLists reports a gap for these publications. For example,
            // forceChecking false with one publication lacking its list still gives true.
            bool fullCheck = forceChecking || !PublicationsHelper.HasUpdateLists() || PublicationsHelper.IsMissingUpdateLists(publications);
            AppInfo.GetInstance().AddData(AppInfo.FORCEUPDATE, fullCheck);

            // In a quick check, up-to-date publications are dropped before any control list is
            // downloaded, so lists are fetched only for the remaining ones.
            if (!fullCheck)
                publications = PublicationsHelper.RemoveUpdatedPublications(publications);

            // One SAS token for the list container, requested with the configured serial number,
            // is shared by every download below. GetAwaiter().GetResult() blocks the worker thread
            // and rethrows the original exception rather than an AggregateException.
            var serialNumber = AppInfo.GetInstance().UpdateConfig.SerialNumber;
            var sasRepository = new SasRepository(new WebApiRequester(eMediaType.Json, AuthHeaderProvider.GetAuthHeader()));
            var sasToken = sasRepository.GetUpdateReadContainerSasTokenAsync(AppInfo.CONTAINERLIST, serialNumber).GetAwaiter().GetResult().SasToken;

            // One control list per publication, in the same order, each downloaded from that
            // publication's own servers.
            var componentFilesLists = publications
                .Select(p => PublicationsHelper.DownloadControlLists(p, ConnectionUpManager.GetInstance().GetPublicationServers(p.PublicationId), sasToken))
                .ToList();
            AppInfo.GetInstance().AddData(AppInfo.COMPONENTFILESLISTS, componentFilesLists);

            // In a full check, the filter runs after the download and uses the lists themselves to
            // decide which publications are already current.
            if (fullCheck)
                publications = PublicationsHelper.RemoveUpdatedPublications(publications, componentFilesLists);

            AppInfo.GetInstance().AddData(AppInfo.PUBLICATIONSPACKAGE, publications);
            // The stored count covers only publications with IsVisibleOnUI, while the stored and
            // returned list also keeps the hidden ones; three publications with one hidden store a
            // count of 2.
            AppInfo.GetInstance().AddData(AppInfo.PUBLICATIONSPACKAGECOUNT, publications.Count(p => p.IsVisibleOnUI));
            return publications;
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Progress is hidden first, on both the error path and the success path.
            IsIndeterminateProgress = false;
            ProgressVisibility = Visibility.Collapsed;

            // On failure, the error is logged locally as a file-comparison step and its message
            // replaces the description. ForceUpdateValue true shows the force-check button and the
            // full-check text, and the list stays collapsed as StartChecking left it.
            if (e.Error != null)
            {
                UpdateLogLocal.GetInstance().Register(eUpdateActions.ComparingFiles, ExceptionService.GetMessage(e.Error), false, ExceptionService.GetMessageToZentato(e.Error));
                Description = ExceptionService.GetMessage(e.Error);
                HasUpdate = false;
                ForceUpdateValue = true;
                Done = true;
                return;
            }

            var publications = (List<PublicationPackageItem>)e.Result;
            // Every found publication starts selected, and SelectedComponents is taken from
            // Updates after its setter has sorted it, so it follows the beta-first, then name
            // order.
            Updates = new ObservableCollection<UpdateViewModel>(publications.Select(p => new UpdateViewModel(p, null) { Selected = true }));
            SelectedComponents = Updates.Where(u => u.Selected).ToList();

            // HasUpdate counts all returned publications, including those hidden from the UI.
            HasUpdate = publications.Count > 0;
            Description = HasUpdate ? UpdateResources.UpdatesAvailable : UpdateResources.ThereAreNoRecentUpdates;
            ListUpdatesVisibility = HasUpdate ? Visibility.Visible : Visibility.Collapsed;
            // The force-check option is offered only when nothing was found and the finished
            // search was a full check: a forced search with no results gives true, and a quick
            // search with no results gives false.
            ForceUpdateValue = !HasUpdate && AppInfo.GetInstance().GetData<bool>(AppInfo.FORCEUPDATE);
            // Done is set last, so anything reacting to it sees the description, list and
            // visibility values already in place.
            Done = true;
        }
    }
}
