using SelroLin.Application.Abstractions.Services;
using SelroLin.Commands;
using SelroLin.Model.Commom.Entities;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SelroLin.ViewModels
{
    /// <summary>
    /// View model for the update search screen. Everything except the product name and loading text
    /// starts collapsed. The search starts on a worker thread as soon as the instance is built.
    /// </summary>
    public class UpdatesViewModel : ViewModelBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly UpdateConfig _updateConfig;
        /// <summary>
        /// This single source is shared by the cancel command and the run command, so cancelling
        /// also cancels work that was started through the other command.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IPublicationsService _publicationsService;
        private readonly ILicenseService _licenseService;
        private readonly IIOService _ioService;
        private readonly IInstallationService _installationService;
        private readonly IDeactivationService _deactivationService;
        private readonly IHardwareInformationService _hardwareInformationService;
        private readonly IDownloadService _downloadService;
        private readonly IConfigurationService _configurationService;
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

        public ICommand CancelGetUpdatesCommand { get; }
        public ICommand LoadRunningUpdateViewModelCommand { get; }
        public ICommand ForceCheckCommand { get; }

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

        /// <summary>
        /// Turning the flag on shows both the force-check button and the full-check note, and
        /// turning it off hides both. The two stay in step whenever this setter is used.
        /// </summary>
        public bool ForceUpdateValue
        {
            get => _forceUpdateValue;
            set
            {
                if (!value.Equals(_forceUpdateValue))
                {
                    _forceUpdateValue = value;
                    RaisePropertyChanged(() => ForceUpdateValue);
                    // These assignments go through the properties, so each visibility change
                    // raises its own notice after the flag's notice.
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
        /// <summary>
        /// Setting the force-check visibility also sets the full-check note's visibility through
        /// its backing field. The note follows the new value only while the force flag is on, and
        /// otherwise stays collapsed.
        /// </summary>
        public Visibility ForceCheckUpdateVisibility
        {
            get => _forceCheckUpdateVisibility;
            set
            {
                if (!value.Equals(_forceCheckUpdateVisibility))
                {
                    _forceCheckUpdateVisibility = value;
                    // Writing the field directly raises no FullCheckInfoVisibility notice, so a
                    // bound view keeps showing the old note visibility until that property is
                    // raised some other way.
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

        /// <summary>
        /// The assigned collection is never stored as given. A sorted copy is stored instead, so
        /// later changes to the caller's collection do not reach the view.
        /// </summary>
        public ObservableCollection<UpdateViewModel> Updates
        {
            get => _updates;
            set
            {
                if (value != _updates)
                {
                    // Beta versions come first because true sorts above false when descending, and
                    // each group is ordered by name. For example, (A, false), (B, true), (C, true)
                    // becomes B, C, A.
                    var orderedUpdates = value?.OrderByDescending(x => x.IsBetaVersion).ThenBy(x => x.ComponentName);
                    // Assigning null stores an empty collection, so bindings never see a null list
                    // from this property.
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

        public UpdatesViewModel(
            NavigationStore navigationStore,
            ModalNavigationStore modalNavigationStore,
            UpdateConfig updateConfig,
            IPublicationsService publicationsService,
            ILicenseService licenseService,
            IIOService ioService,
            IInstallationService installationService,
            IDeactivationService deactivationService,
            IHardwareInformationService hardwareInformationService,
            IDownloadService downloadService,
            IConfigurationService configurationService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _updateConfig = updateConfig;
            // The source is created once per view model and is never replaced, so after it has
            // been cancelled every command here keeps seeing that cancelled token.
            _cancellationTokenSource = new CancellationTokenSource();
            _publicationsService = publicationsService;
            _licenseService = licenseService;
            _ioService = ioService;
            _installationService = installationService;
            _deactivationService = deactivationService;
            _hardwareInformationService = hardwareInformationService;
            _configurationService = configurationService;
            _downloadService = downloadService;
            // A missing configuration or product leaves the name null rather than throwing, unlike
            // the status screen, which reads the name without any null checks.
            _productName = _updateConfig?.Product?.Name;
            _description = UpdateResources.LoadingUpdate;
            _btnUpdateContent = UpdateResources.Update;
            _btnForceCheckContent = UpdateResources.Check;
            _close = UpdateResources.Close;
            // All optional parts start collapsed, so nothing but the loading text is shown until
            // the search reports back.
            _listUpdatesVisibility = Visibility.Collapsed;
            _progressVisibility = Visibility.Collapsed;
            _forceCheckUpdateVisibility = Visibility.Collapsed;
            _btnUpdateVisibility = Visibility.Collapsed;
            _btnForceCheckVisibility = Visibility.Collapsed;
            _fullCheckInfoVisibility = Visibility.Collapsed;

            CancelGetUpdatesCommand = new LoadCancelUpdateViewModelCommand(
                navigationStore,
                modalNavigationStore,
                updateConfig,
                _cancellationTokenSource,
                _publicationsService,
                _ioService,
                _downloadService);

            LoadRunningUpdateViewModelCommand = new LoadRunningUpdateViewModelCommand(
                navigationStore,
                modalNavigationStore,
                updateConfig,
                _publicationsService,
                _licenseService,
                _ioService,
                _installationService,
                _cancellationTokenSource,
                _deactivationService,
                _hardwareInformationService,
                _downloadService,
                _configurationService);

            // The force-check command receives this instance so that it can run the search again
            // and update this view model's state.
            ForceCheckCommand = new ForceCheckCommand(_navigationStore, _modalNavigationStore, _updateConfig, this);

            // The search runs on a thread-pool thread so that the constructor returns at once and
            // the view can appear. Anything the search sets on this object is therefore set off
            // the UI thread. Nothing observes the task, so an exception thrown by the search is
            // not seen here.
            Task.Run(async () =>
            {
                await SearchForUpdates();
            });
        }

        /// <summary>
        /// Each call builds a new command, so repeated searches share no state through the command.
        /// This is the entry point both for the first search and for forced checks.
        /// </summary>
        public async Task SearchForUpdates()
        {            
            var updateCommand = new UpdatesCommand(_navigationStore, _modalNavigationStore, this, _publicationsService, _ioService, _updateConfig);
            await updateCommand.ExecuteAsync(null);
        }
    }
}
