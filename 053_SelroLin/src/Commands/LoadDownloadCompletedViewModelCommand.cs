/*
 * Switches the main view to the download-completed screen. Each execution builds a new
 * DownloadCompletedViewModel and sets it on the navigation store. It passes on the navigation
 * stores, the update config, the shared cancellation token source and every service it was
 * constructed with. The command keeps no state of its own beyond these references.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Stores;
using SelroLin.ViewModels;
using System.Threading;

namespace SelroLin.Commands
{
    public class LoadDownloadCompletedViewModelCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly UpdateConfig _updateConfig;
        /// <summary>
        /// The same instance is passed through, so the completed screen and the earlier screens see
        /// one cancellation state.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IPublicationsService _publicationsService;
        private readonly ILicenseService _licenseService;
        private readonly IIOService _ioService;
        private readonly IInstallationService _installationService;
        private readonly IDeactivationService _deactivationService;
        private readonly IHardwareInformationService _hardwareInformationService;
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Only stores its dependencies; nothing is built until Execute runs.
        /// </summary>
        public LoadDownloadCompletedViewModelCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, UpdateConfig updateConfig, CancellationTokenSource cancellationTokenSource,
            IPublicationsService publicationsService, ILicenseService licenseService, IIOService iOService, IInstallationService installationService, IDeactivationService deactivationService,
            IHardwareInformationService hardwareInformationService, IConfigurationService configurationService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _updateConfig = updateConfig;
            _cancellationTokenSource = cancellationTokenSource;
            _publicationsService = publicationsService;
            _licenseService = licenseService;
            _ioService = iOService;
            _installationService = installationService;
            _deactivationService = deactivationService;
            _hardwareInformationService = hardwareInformationService;
            _configurationService = configurationService;
        }

        public override void Execute(object parameter)
        {
            // There is no caching: every execution replaces the current view with a fresh view
            // model, so nothing from an earlier visit carries over. The modal store is passed on
            // but not changed here.
            _navigationStore.CurrentViewModel = new DownloadCompletedViewModel(_navigationStore, _modalNavigationStore, _updateConfig, _cancellationTokenSource, this._publicationsService,
                _licenseService, _ioService, _installationService, _deactivationService, _hardwareInformationService, _configurationService);
        }
    }
}
