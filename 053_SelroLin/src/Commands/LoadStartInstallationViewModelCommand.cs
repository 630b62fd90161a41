/*
 * Moves from the download stage to the install stage. Executing it puts a new
 * InstallUpdatesViewModel into the main navigation store and then closes the open modal. That view
 * model is built from the stores, the update config, the cancellation token source and the
 * services, and it is created fresh on every call.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Stores;
using SelroLin.ViewModels;
using System.Threading;

namespace SelroLin.Commands
{
    public class LoadStartInstallationViewModelCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly UpdateConfig _updateConfig;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IPublicationsService _publicationsService;
        private readonly ILicenseService _licenseService;
        private readonly IIOService _ioService;
        private readonly IInstallationService _installationService;
        private readonly CancellationTokenSource _cancellationTokenSource1;
        private readonly IDeactivationService _deactivationService;
        private readonly IHardwareInformationService _hardwareInformationService;
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// Only stores the dependencies the install view model needs; no work happens until
        /// Execute.
        /// </summary>
        public LoadStartInstallationViewModelCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, UpdateConfig updateConfig,
            CancellationTokenSource cancellationTokenSource, IPublicationsService publicationsService, ILicenseService licenseService, IIOService ioService,
            IInstallationService installationService, CancellationTokenSource cancellationTokenSource1, IDeactivationService deactivationService, IHardwareInformationService hardwareInformationService,
            IConfigurationService configurationService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _updateConfig = updateConfig;
            _cancellationTokenSource = cancellationTokenSource;
            _publicationsService = publicationsService;
            _licenseService = licenseService;
            _ioService = ioService;
            _installationService = installationService;
            _cancellationTokenSource1 = cancellationTokenSource1;
            _deactivationService = deactivationService;
            _hardwareInformationService = hardwareInformationService;
            _configurationService = configurationService;
        }

        public override void Execute(object parameter)
        {
            // The main view is set before the modal is closed, so when the dialog disappears the
            // install screen is already underneath it.
            _navigationStore.CurrentViewModel = new InstallUpdatesViewModel(_navigationStore, _modalNavigationStore, _updateConfig, _cancellationTokenSource,
                _publicationsService, _licenseService, _ioService, _installationService, _deactivationService, _hardwareInformationService, _configurationService);
            _modalNavigationStore.Close();
        }
    }
}
