/*
 * Backs the screen shown once an update download has finished. The constructor reads the product
 * name and the package list from the shared UpdateConfig, fills the message texts from
 * UpdateResources, and keeps only the packages marked visible for display. The OpenZentato choice
 * is written back to UpdateConfig whenever it changes, and startup arguments switch it on.
 * Installing is left to ShowConfirmInstallCommand, which receives the same stores, config,
 * cancellation source and services as this view model.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Commands;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Products.Entities;
using SelroLin.Model.Publications.Entities;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;

namespace SelroLin.ViewModels
{
    public class DownloadCompletedViewModel : ViewModelBase
    {
        #region Attributes

        private bool _openZentato;
        private string? _productName;
        readonly NavigationStore _navigationStore;
        readonly ModalNavigationStore _modalNavigationStore;
        readonly UpdateConfig _updateConfig;
        readonly CancellationTokenSource _cancellationTokenSource;
        readonly IPublicationsService _publicationsService;
        readonly ILicenseService _licenseService;
        readonly IIOService _ioService;
        readonly IInstallationService _installationService;
        readonly IDeactivationService _deactivationService;
        readonly IHardwareInformationService _hardwareInformationService;
        readonly IConfigurationService _configurationService;

        #endregion

        #region Properties

        /// <summary>
        /// Changing this both notifies the view and stores the choice in UpdateConfig, so anything
        /// that later reads the config sees the user's last selection; setting the same value again
        /// does neither.
        /// </summary>
        public bool OpenZentato
        {
            get { return _openZentato; }
            set
            {
                if (value != _openZentato)
                {
                    _openZentato = value;
                    this.RaisePropertyChanged(() => OpenZentato);

                    _updateConfig.SetOpenZentato(_openZentato);
                }
            }
        }

        public string? ProductName
        {
            get => _productName;
            set
            {
                if (value != _productName)
                {
                    _productName = value;
                    this.RaisePropertyChanged(() => ProductName);
                }
            }
        }

        private string? _doneMessage;
        public string? DoneMessage
        {
            get => _doneMessage;
            set
            {
                // Holds a fixed resource text; nothing in this class changes it after
                // construction.
                if (value != _doneMessage)
                {
                    _doneMessage = value;
                    this.RaisePropertyChanged(() => DoneMessage);
                }
            }
        }

        private string? _wantsToOpenZentato;
        public string? WantsToOpenZentato
        {
            get => _wantsToOpenZentato;
            set
            {
                if (value != _wantsToOpenZentato)
                {
                    _wantsToOpenZentato = value;
                    this.RaisePropertyChanged(() => WantsToOpenZentato);
                }
            }
        }

        private string? _updatedComponents;
        public string? UpdatedComponents
        {
            get => _updatedComponents;
            set
            {
                if (value != _updatedComponents)
                {
                    _updatedComponents = value;
                    this.RaisePropertyChanged(() => UpdatedComponents);
                }
            }
        }

        private string? _installUpdates;
        public string? InstallUpdates
        {
            get => _installUpdates;
            set
            {
                if (value != _installUpdates)
                {
                    _installUpdates = value;
                    this.RaisePropertyChanged(() => InstallUpdates);
                }
            }
        }

        /// <summary>
        /// Compared by reference, so assigning a new collection with the same items still raises a
        /// notification.
        /// </summary>
        private ObservableCollection<PublicationPackageItem>? _componentsCollection;
        public ObservableCollection<PublicationPackageItem>? ComponentsCollection
        {
            get => _componentsCollection;
            set
            {
                if (value != _componentsCollection)
                {
                    _componentsCollection = value;
                    this.RaisePropertyChanged(() => ComponentsCollection);
                }
            }
        }

        public ICommand ShowConfirmInstallCommand { get; }

        #endregion

        #region Constructor

        public DownloadCompletedViewModel(
            NavigationStore navigationStore,
            ModalNavigationStore modalNavigationStore,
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
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;

            _updateConfig = updateConfig;
            _cancellationTokenSource = cancellationTokenSource;

            _publicationsService = publicationsService;
            _licenseService = licenseService;
            _ioService = iOService;
            _installationService = installationService;
            _hardwareInformationService = hardwareInformationService;

            // Texts are written to the backing fields rather than through the setters, so no
            // change notifications fire while the object is being built.
            _updatedComponents = UpdateResources.UpdatedComponents;

            _doneMessage = UpdateResources.DownloadDone;
            _wantsToOpenZentato = UpdateResources.WantsToOpenZentato;
            _installUpdates = UpdateResources.Install;
            _productName = _updateConfig.Product.Name;

            _deactivationService = deactivationService;
            _configurationService = configurationService;

            // Any non-empty startup argument array turns OpenZentato on. The field is set
            // directly, so SetOpenZentato is called here by hand to keep the config in step. With
            // null or empty arguments the flag stays false and the config is not touched.
            if (_updateConfig.StartupArgs != null && _updateConfig.StartupArgs.Length > 0)
            {
                _openZentato = true;
                _updateConfig.SetOpenZentato(_openZentato);
            }

            // Only items with IsVisibleOnUI pass; the rest remain in UpdateConfig but are not
            // listed.
            var packagesToShow = _updateConfig
                .CurrentPublicationsPackageItems
                .Where(c => c.IsVisibleOnUI);

            // The filtered items are copied into the new collection, so later changes to
            // CurrentPublicationsPackageItems do not show up here. For example, five packages with
            // two hidden give a three-item list.
            _componentsCollection = new ObservableCollection<PublicationPackageItem>(packagesToShow);

            // The command gets the modal store first and the navigation store second, the reverse
            // of this constructor's order, along with the same config, cancellation source and
            // service instances.
            ShowConfirmInstallCommand = new ShowConfirmInstallCommand(
                modalNavigationStore,
                navigationStore,
                updateConfig,
                cancellationTokenSource,
                publicationsService,
                licenseService,
                iOService,
                installationService,
                deactivationService,
                hardwareInformationService,
                configurationService);
        }
        #endregion
    }
}
