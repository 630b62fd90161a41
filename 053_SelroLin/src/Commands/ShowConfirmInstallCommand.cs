/*
 * Opens the install-confirmation dialog. Each Execute builds a ConfirmInstallViewModel from the
 * stores, the shared update config, the cancellation source and the services this command
 * received. It fills in alert-style texts from UpdateResources and makes the new view model the
 * modal store's current view, which displays it.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Commom.Enums;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using SelroLin.ViewModels;
using System.Threading;

namespace SelroLin.Commands
{
    public class ShowConfirmInstallCommand : CommandBase
    {
        /// <summary>
        /// Every field is held only so it can be passed unchanged to the confirmation view model,
        /// in the same order as this constructor's parameters.
        /// </summary>
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly NavigationStore _navigationStore;
        private readonly UpdateConfig _updateConfig;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IPublicationsService _publicationsService;
        private readonly ILicenseService _licenseService;
        private readonly IIOService _ioService;
        private readonly IInstallationService _installationService;
        private readonly IDeactivationService _deactivationService;
        private readonly IHardwareInformationService _hardwareInformationService;
        private readonly IConfigurationService _configurationService;

        public ShowConfirmInstallCommand(ModalNavigationStore modalNavigationStore,
                                         NavigationStore navigationStore,
                                         UpdateConfig updateConfig,
                                         CancellationTokenSource cancellationTokenSource,
                                         IPublicationsService publicationsService,
                                         ILicenseService licenseService,
                                         IIOService iOService,
                                         IInstallationService installationService,
                                         IDeactivationService deactivationService,
                                         IHardwareInformationService hardwareInformationService,
                                         IConfigurationService configurationService)
        {
            // References are stored exactly as given, with no null checks.
            _modalNavigationStore = modalNavigationStore;
            _navigationStore = navigationStore;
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

        /// <summary>
        /// The parameter is ignored; each call builds a new view model, so no dialog state carries
        /// over from one opening to the next.
        /// </summary>
        public override void Execute(object parameter)
        {
            // The object initializer sets the texts, message type and icon after construction, so
            // the view model's constructor sees none of them; the icon path is a root-relative WPF
            // resource path.
            ConfirmInstallViewModel viewModel = new(_modalNavigationStore,
                                                    _navigationStore,
                                                    _updateConfig,
                                                    _cancellationTokenSource,
                                                    _publicationsService,
                                                    _licenseService,
                                                    _ioService,
                                                    _installationService,
                                                    _deactivationService,
                                                    _hardwareInformationService,
                                                    _configurationService)
            {
                Message = UpdateResources.CloseZentatoConfirmation,
                Title = UpdateResources.SelroLin,
                ButtonOkText = UpdateResources.OK,
                ButtonCancelText = UpdateResources.Cancel,
                MessageType = eMessageType.Alert,
                MessageIconPath = @"/Images/Alert.png"
            };

            // Assigning CurrentViewModel is what displays the dialog, and it replaces any modal
            // the store already holds.
            _modalNavigationStore.CurrentViewModel = viewModel;
        }
    }
}
