/*
 * Switches the main view to the running-update screen. Each execution constructs a new
 * RunningUpdateViewModel and makes it the navigation store's current view model. It builds it from
 * the navigation stores, the update config, the shared cancellation token source and all the
 * services it holds, including the download service.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Stores;
using SelroLin.ViewModels;
using System.Threading;

namespace SelroLin.Commands
{
    public class LoadRunningUpdateViewModelCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly UpdateConfig _updateConfig;
        private readonly IPublicationsService _publicationsService;
        private readonly ILicenseService _licenseService;
        private readonly IIOService _ioService;
        private readonly IInstallationService _installationService;
        /// <summary>
        /// Passed on as is, so the running screen holds the same token source instance as the rest
        /// of the update flow.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IDeactivationService _deactivationService;
        private readonly IHardwareInformationService _hardwareInformationService;
        private readonly IDownloadService _downloadService;
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Only stores its dependencies; no view model exists until Execute runs.
        /// </summary>
        public LoadRunningUpdateViewModelCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, UpdateConfig updateConfig,
            IPublicationsService publicationsService, ILicenseService licenseService, IIOService ioService, IInstallationService installationService,
            CancellationTokenSource cancellationTokenSource, IDeactivationService deactivationService, IHardwareInformationService hardwareInformationService,
            IDownloadService downloadService, IConfigurationService configurationService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _updateConfig = updateConfig;
            _publicationsService = publicationsService;
            _licenseService = licenseService;
            _ioService = ioService;
            _installationService = installationService;
            _cancellationTokenSource = cancellationTokenSource;
            _deactivationService = deactivationService;
            _hardwareInformationService = hardwareInformationService;
            _downloadService = downloadService;
            _configurationService = configurationService;
        }

        public override void Execute(object parameter)
        {
            // A fresh view model is made per execution, so progress values from an earlier visit
            // are not reused. The arguments follow the same order as this command's constructor.
            _navigationStore.CurrentViewModel = new RunningUpdateViewModel(_navigationStore, _modalNavigationStore, _updateConfig,
                _publicationsService, _licenseService, _ioService, _installationService, _cancellationTokenSource, _deactivationService,
                _hardwareInformationService, _downloadService, _configurationService);
        }
    }
}
