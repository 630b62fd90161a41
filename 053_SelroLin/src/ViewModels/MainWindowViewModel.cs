/*
 * Drives the main window by exposing the current page and current modal held by two navigation
 * stores and forwarding their change events as property notifications. It also keeps button
 * captions, visibilities, window state and the version string for binding. The static
 * LoadViewModel factory builds the instance and returns it at once. On a thread-pool task it then
 * runs the initial configuration command and, unless that leaves an error modal open, executes the
 * command that loads the updates page. Commands created here receive this view model along with
 * the shared stores and services.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Commands;
using SelroLin.Model.Commom.Entities;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SelroLin.ViewModels;

public class MainWindowViewModel : ViewModelBase
{
    private readonly NavigationStore _navigationStore;
    private readonly ModalNavigationStore _modalNavigationStore;
    private readonly UpdateConfig _updateConfig;

    private readonly IValidationService _validationService;
    private readonly IIOService _ioService;
    private readonly IConfigurationService _configurationService;
    private readonly ILicenseService _licenseService;
    private readonly IDeactivationService _deactivationService;
    private readonly IPublicationsService _publicationsService;
    private readonly IInstallationService _installationService;
    private readonly IHardwareInformationService _hardwareInformationService;
    private readonly IDownloadService _downloadService;


    private bool isToClose = false;
    private bool _btnUpdateIsDefault = true;
    private bool _btnStatusIsDefault = false;

    private string? _version;
    private string? _close;
    private string? _btnStatusContent;
    private string? _btnUpdateContent;
    private string? _btnConfigurationContent;
    private string? _btnRestorationContent;
    private bool _showInTaskBar = false;
    /// <summary>
    /// Starts as Visibility.Visible, the enum's zero value, whereas the update button starts
    /// Collapsed.
    /// </summary>
    private Visibility _visibility;
    private Visibility _btnUpdateVisibility = Visibility.Collapsed;
    private WindowState _windowState;

    public MainWindowViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore,
                                   UpdateConfig updateConfig, IValidationService validationService,
                                   IConfigurationService configurationService, IIOService iOService,
                                   ILicenseService licenseService, IDeactivationService deactivationService,
                                   IPublicationsService publicationsService, IInstallationService installationService,
                                   IHardwareInformationService hardwareInformationService, IDownloadService downloadService)
    {

        _navigationStore = navigationStore;
        _modalNavigationStore = modalNavigationStore;
        _updateConfig = updateConfig;

        _validationService = validationService;
        _configurationService = configurationService;
        _ioService = iOService;
        _licenseService = licenseService;
        _deactivationService = deactivationService;
        _publicationsService = publicationsService;
        _installationService = installationService;
        _hardwareInformationService = hardwareInformationService;
        _downloadService = downloadService;

        _version = Assembly.GetExecutingAssembly().GetName().Version!.ToString(4);
        _btnUpdateContent = UpdateResources.Update;
        _btnConfigurationContent = UpdateResources.Configurations;
        _close = UpdateResources.Close;
        _btnStatusContent = UpdateResources.Status;

        CloseCommand = new CloseCommand();
        // Both load commands receive this view model and the two stores; only the updates command
        // also takes the download, installation, hardware and configuration services.
        LoadUpdatesViewModelCommand = new LoadUpdatesViewModelCommand(_navigationStore, _modalNavigationStore, this, _updateConfig, _publicationsService, _licenseService, _ioService, _installationService, _deactivationService, _hardwareInformationService, _downloadService, _configurationService);
        LoadStatusViewModelCommand = new LoadStatusViewModelCommand(_navigationStore, _modalNavigationStore, this, _updateConfig, _publicationsService);

        // The store-backed properties below have no setters, so these handlers are what tell
        // bindings that the current page, the modal and the open flags changed.
        _navigationStore.CurrentViewModelChanged += NavigationStore_CurrentViewModelChanged;
        _modalNavigationStore.CurrentViewModelChanged += ModalNavigationStore_CurrentViewModelChanged;
    }

    public ICommand CloseCommand { get; }
    public ICommand LoadUpdatesViewModelCommand { get; }
    public ICommand? LoadStatusViewModelCommand { get; set; }
    /// <summary>
    /// Computed from the stores on every read, and refreshed in the UI only through the
    /// subscriptions made in the constructor.
    /// </summary>
    public ViewModelBase? CurrentViewModel => _navigationStore.CurrentViewModel;
    public ViewModelBase? CurrentModalViewModel => _modalNavigationStore.CurrentViewModel;

    public bool IsOpen => _navigationStore.IsOpen;
    public bool IsModalOpen => _modalNavigationStore.IsOpen;
    public bool BtnUpdateIsDefault
    {
        get { return _btnUpdateIsDefault; }
        set
        {
            if (value != _btnUpdateIsDefault)
            {
                _btnUpdateIsDefault = value;
                RaisePropertyChanged(() => BtnUpdateIsDefault);
            }
        }
    }
    public bool BtnStatusIsDefault
    {
        get { return _btnStatusIsDefault; }
        set
        {
            if (value != _btnStatusIsDefault)
            {
                _btnStatusIsDefault = value;
                RaisePropertyChanged(() => BtnStatusIsDefault);
            }
        }
    }
    /// <summary>
    /// Unlike the other setters, Version and Close raise a notification on every assignment, even
    /// for an unchanged value, and name the property by string.
    /// </summary>
    public string? Version
    {
        get { return _version; }
        set
        {
            _version = value;
            OnPropertyChanged("Version");
        }
    }
    public string? Close
    {
        get { return _close; }
        set
        {
            _close = value;
            OnPropertyChanged("Close");
        }
    }
    public string? BtnStatusContent
    {
        get { return _btnStatusContent; }
        set
        {
            if (value != _btnStatusContent)
            {
                _btnStatusContent = value;
                RaisePropertyChanged(() => BtnStatusContent);
            }
        }
    }
    public string? BtnUpdateContent
    {
        get { return _btnUpdateContent; }
        set
        {
            if (value != _btnUpdateContent)
            {
                _btnUpdateContent = value;
                RaisePropertyChanged(() => BtnUpdateContent);
            }
        }
    }
    public string? BtnConfigurationContent
    {
        get { return _btnConfigurationContent; }
        set
        {
            if (value != _btnConfigurationContent)
            {
                _btnConfigurationContent = value;
                RaisePropertyChanged(() => BtnConfigurationContent);
            }
        }
    }
    public string? BtnRestorationContent
    {
        get { return _btnRestorationContent; }
        set
        {
            if (value != _btnRestorationContent)
            {
                _btnRestorationContent = value;
                RaisePropertyChanged(() => BtnRestorationContent);
            }
        }
    }
    public bool ShowInTaskBar
    {
        get { return _showInTaskBar; }
        set
        {
            if (value != _showInTaskBar)
            {
                _showInTaskBar = value;
                RaisePropertyChanged(() => ShowInTaskBar);
            }
        }
    }
    public Visibility Visibility
    {
        get { return _visibility; }
        set
        {
            if (value != _visibility)
            {
                _visibility = value;
                RaisePropertyChanged(() => Visibility);
            }
        }
    }
    public Visibility BtnUpdateVisibility
    {
        get { return _btnUpdateVisibility; }
        set
        {
            if (value != _btnUpdateVisibility)
            {
                _btnUpdateVisibility = value;
                RaisePropertyChanged(() => BtnUpdateVisibility);
            }
        }
    }
    /// <summary>
    /// Defaults to WindowState.Normal, the enum's zero value.
    /// </summary>
    public WindowState WindowState
    {
        get { return _windowState; }
        set
        {
            if (value != _windowState)
            {
                _windowState = value;
                RaisePropertyChanged(() => WindowState);
            }
        }
    }

    /// <summary>
    /// Returns the instance before any startup work finishes, because the task started below is not
    /// awaited. Callers get the view model while configuration may still be running, and the value
    /// the task returns is discarded.
    /// </summary>
    public static MainWindowViewModel LoadViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore,
                                                    UpdateConfig updateConfig, IValidationService validationService,
                                                    IConfigurationService configurationService, IIOService iOService,
                                                    ILicenseService licenseService, IDeactivationService deactivationService,
                                                    IPublicationsService publicationsService, IInstallationService installationService,
                                                    IHardwareInformationService hardwareInformationService, IDownloadService downloadService)
    {
        var viewModel = new MainWindowViewModel(navigationStore, modalNavigationStore, updateConfig, validationService,
                                                configurationService, iOService, licenseService, deactivationService,
                                                publicationsService, installationService, hardwareInformationService, downloadService);

        Task.Run(async () =>
        {
            // Configuration must finish before the checks below, since they read the modal store
            // after it.
            await viewModel.SetUpInitialConfigurationsCommand();
            // An ErrorMessageViewModel in the modal slot ends startup here, leaving the error
            // shown and the updates page unloaded.
            if (viewModel.CurrentModalViewModel is ErrorMessageViewModel)
            {
                return viewModel;
            }
            // Both this branch and the fall-through execute the same command, so the IsAutomatic
            // flag does not change what runs here.
            if (!updateConfig.IsAutomatic)
            {
                viewModel.LoadUpdatesViewModelCommand.Execute(null);
                return viewModel;
            }

            viewModel.LoadUpdatesViewModelCommand.Execute(null);

            return viewModel;
        });

        return viewModel;
    }

    /// <summary>
    /// Builds the setup command with this view model and the modal store, and awaits ExecuteAsync
    /// so that the checks in LoadViewModel see its completed effects.
    /// </summary>
    private async Task SetUpInitialConfigurationsCommand()
    {
        var setUpInitialConfigurationCommand = new SetUpInitialConfigurationCommand(this, _modalNavigationStore, _updateConfig,
                                                                    _configurationService,
                                                                    _ioService,
                                                                    _validationService,
                                                                    _licenseService,
                                                                    _deactivationService,
                                                                    _publicationsService);

        await setUpInitialConfigurationCommand.ExecuteAsync(null);
    }

    /// <summary>
    /// Raises both names because both getters read the store that just fired.
    /// </summary>
    private void NavigationStore_CurrentViewModelChanged()
    {
        OnPropertyChanged(nameof(CurrentViewModel));
        OnPropertyChanged(nameof(IsOpen));
    }
    /// <summary>
    /// Detaches the modal-store handler, so the store no longer references this instance through
    /// it, and then runs the base cleanup.
    /// </summary>
    protected override void Dispose()
    {
        _modalNavigationStore.CurrentViewModelChanged -= ModalNavigationStore_CurrentViewModelChanged;
        base.Dispose();
    }
    private void ModalNavigationStore_CurrentViewModelChanged()
    {
        OnPropertyChanged(nameof(CurrentModalViewModel));
        OnPropertyChanged(nameof(IsModalOpen));
    }
}
