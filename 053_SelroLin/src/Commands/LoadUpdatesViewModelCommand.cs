/*
 * Shows the updates screen. Executing it clears the Status button's default flag, sets the Update
 * button's flag, and makes a cached UpdatesViewModel the current view. That view model is built
 * once on first use from the stores, the config and all the update services. The same instance is
 * returned on every later execution, so switching between screens does not rebuild it.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Stores;
using SelroLin.ViewModels;

namespace SelroLin.Commands
{
    public class LoadUpdatesViewModelCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly MainWindowViewModel _mainWindowViewModel;
        private readonly UpdateConfig _updateConfig;
        private readonly IPublicationsService _publicationsService;
        private readonly ILicenseService _licenseService;
        private readonly IIOService _ioService;
        private readonly IInstallationService _installationService;
        private readonly IDeactivationService _deactivationService;
        private readonly IHardwareInformationService _hardwareInformationService;
        private readonly IDownloadService _downloadService;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Null until UpdatesViewModel is first read; afterwards it holds the one instance this
        /// command ever shows.
        /// </summary>
        private UpdatesViewModel _updatesViewModel;

        public LoadUpdatesViewModelCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, MainWindowViewModel mainWindowViewModel, UpdateConfig updateConfig,
            IPublicationsService publicationsService, ILicenseService licenseService, IIOService ioService, IInstallationService installationService, IDeactivationService deactivationService,
            IHardwareInformationService hardwareInformationService, IDownloadService downloadService, IConfigurationService configurationService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _mainWindowViewModel = mainWindowViewModel;
            _updateConfig = updateConfig;
            _publicationsService = publicationsService;
            _licenseService = licenseService;
            _ioService = ioService;
            _installationService = installationService;
            _deactivationService = deactivationService;
            _hardwareInformationService = hardwareInformationService;
            _downloadService = downloadService;
            _configurationService = configurationService;
        }

        /// <summary>
        /// Lazy creation defers building the view model and wiring in its services until the screen
        /// is first opened. A null check alone decides whether to build it.
        /// </summary>
        private UpdatesViewModel UpdatesViewModel
        {
            get
            {
                if (_updatesViewModel == null)
                {
                    _updatesViewModel = new UpdatesViewModel(_navigationStore, _modalNavigationStore, _updateConfig, _publicationsService,
                        _licenseService, _ioService, _installationService, _deactivationService, _hardwareInformationService,
                        _downloadService, _configurationService);
                }

                return _updatesViewModel;
            }
        }

        public override void Execute(object parameter)
        {
            _mainWindowViewModel.BtnStatusIsDefault = false;

            // The guard only avoids re-assigning true. Either way, the Update button ends up
            // default and the Status button does not.
            if (_mainWindowViewModel.BtnUpdateIsDefault == false)
                _mainWindowViewModel.BtnUpdateIsDefault = true;

            // Reusing the cached instance keeps the updates screen's state when the user switches
            // back from the status screen.
            _navigationStore.CurrentViewModel = UpdatesViewModel;
        }
    }
}
