/*
 * Holds the progress values and texts shown while updates install, and starts the installation as
 * soon as it is constructed. The constructor stores the shared navigation stores, update
 * configuration, cancellation source and services. It then hands all of them, plus this instance,
 * to an InstallUpdatesCommand that is executed at once. Each bindable property raises a change
 * notification only when its value actually differs, so the command can set them freely as it
 * reports. The cancellation source is the object passed in, so its holder shares it with the
 * command.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Commands;
using SelroLin.Model.Commom.Entities;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using System.Threading;

namespace SelroLin.ViewModels;

public class InstallUpdatesViewModel : ViewModelBase
{
    private readonly NavigationStore _navigationStore;
    private readonly ModalNavigationStore _modalNavigationStore;
    private readonly UpdateConfig _updateConfig;
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly IPublicationsService _publicationsService;
    private readonly ILicenseService _licenseService;
    private readonly IIOService _ioService;
    private readonly IInstallationService _installationService;
    private readonly IDeactivationService _deactivationService;
    private readonly IHardwareInformationService _hardwareInformationService;
    private readonly IConfigurationService _configurationService;
    private bool _progressIsIndeterminate = false;
    private int _updateProgress = 0;
    private string _productName;
    private string? _installationStep;
    private string? _status;
    /// <summary>
    /// The description starts as the localized do-not-shut-down text before any step reports.
    /// </summary>
    private string _description = UpdateResources.InstallingUpdateDontShutDown;

    private int _percentage;

    public InstallUpdatesViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, UpdateConfig updateConfig, CancellationTokenSource cancellationTokenSource,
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
        _hardwareInformationService = hardwareInformationService;
        // The product name is copied from the configuration once; later changes to the
        // configuration do not reach it.
        _productName = _updateConfig.Product.Name;
        _deactivationService = deactivationService;
        _configurationService = configurationService;
        // InstallUpdates passes the stored fields to the command, so this call must stay last;
        // moving it earlier would hand the command unassigned, null services.
        InstallUpdates();
    }

    public bool ProgressIsIndeterminate
    {
        get => _progressIsIndeterminate;
        set
        {
            // Skipping equal values avoids redundant PropertyChanged events when the same progress
            // state is reported repeatedly.
            if (value != _progressIsIndeterminate)
            { _progressIsIndeterminate = value; RaisePropertyChanged(() => ProgressIsIndeterminate); }
        }
    }

    public int UpdateProgress
    {
        get => _updateProgress;
        set
        {
            if (value != _updateProgress)
            { _updateProgress = value; RaisePropertyChanged(() => UpdateProgress); }
        }
    }

    public string ProductName
    {
        get => _productName;
        set
        {
            if (value != _productName)
            { _productName = value; RaisePropertyChanged(() => ProductName); }
        }
    }

    public string? InstallationStep
    {
        get => _installationStep;
        set
        {
            if (value != _installationStep)
            {
                _installationStep = value;
                RaisePropertyChanged(() => InstallationStep);
            }
        }
    }

    public string? Status
    {
        get => _status;
        set
        {
            if (value != _status)
            {
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }
    }

    public string Description
    {
        get => _description;
        set 
        {
            if (value != _description)
            { _description = value; RaisePropertyChanged(() => Description); }
        }
    }

    public int Percentage
    {
        get => _percentage;
        set
        {
            if (value != _percentage)
            { _percentage = value; RaisePropertyChanged(() => Percentage); }
        }
    }

    /// <summary>
    /// Public, so calling it again builds and executes a second command with the same services and
    /// cancellation source.
    /// </summary>
    public void InstallUpdates()
    {
        var command = new InstallUpdatesCommand(_navigationStore, _modalNavigationStore, this, _updateConfig,
            _publicationsService, _licenseService, _ioService, _installationService, _cancellationTokenSource,
            _deactivationService, _hardwareInformationService, _configurationService);
        command.Execute(null);
    }
}
