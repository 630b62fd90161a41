/*
 * Tracks a running update: overall and per-component progress, the product and current component
 * texts, result messages and a close button. The constructor stores the shared stores,
 * configuration, cancellation source and services, and sets the starting texts. It builds a cancel
 * command sharing the same cancellation source, then immediately executes a RunningUpdateCommand
 * that receives this instance to report into. Afterwards it attaches a handler to the public
 * LoadCompletedViewModelCommandCommand delegate; invoking that delegate runs a command given the
 * installation, license and hardware services.
 */
using System;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Commands;
using SelroLin.Model.Commom.Entities;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace SelroLin.ViewModels;

public class RunningUpdateViewModel : ViewModelBase
{
    private readonly NavigationStore _navigationStore;
    private readonly ModalNavigationStore _modalNavigationStore;
    private readonly UpdateConfig _updateConfig;
    /// <summary>
    /// Declared nullable but assigned from a constructor parameter declared non-nullable, which is
    /// why later uses apply the null-forgiving operator.
    /// </summary>
    private readonly CancellationTokenSource? _cancellationTokenSource;
    private readonly IPublicationsService _publicationsService;
    private readonly ILicenseService _licenseService;
    private readonly IIOService _ioService;
    private readonly IInstallationService _installationService;
    private readonly IDeactivationService _deactivationService;
    private readonly IHardwareInformationService _hardwareInformationService;
    private readonly IDownloadService _downloadService;
    private readonly IConfigurationService _configurationService;
    /// <summary>
    /// Because the field is readonly, only the constructor attaches handlers, but any code holding
    /// the instance can invoke it.
    /// </summary>
    public readonly Action? LoadCompletedViewModelCommandCommand;
    private bool _progressIsIndeterminate = false;

    private int _progressTotal = 0;
    private int _progressComponent = 0;
    private string _total;
    private string _productName;
    private string _componentName;
    private string? _resultTotal;
    private string? _resultComponent;
    private string? _close;
    private Visibility _btnCloseVisibility = Visibility.Visible;

    public RunningUpdateViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore,
                                   UpdateConfig updateConfig, IPublicationsService publicationsService,
                                   ILicenseService licenseService, IIOService ioService,
                                   IInstallationService installationService, CancellationTokenSource cancellationTokenSource,
                                   IDeactivationService deactivationService, IHardwareInformationService hardwareInformationService,
                                   IDownloadService downloadService, IConfigurationService configurationService)
    {
        _navigationStore = navigationStore;
        _modalNavigationStore = modalNavigationStore;
        _updateConfig = updateConfig;
        _publicationsService = publicationsService;
        _licenseService = licenseService;
        _ioService = ioService;
        _installationService = installationService;
        _deactivationService = deactivationService;
        _hardwareInformationService = hardwareInformationService;
        _configurationService = configurationService;
        _downloadService = downloadService;
        _cancellationTokenSource = cancellationTokenSource;
        _productName = _updateConfig.Product.Name;
        _componentName = string.Empty;
        // Total starts as the localized initializing text and the component name starts empty
        // until progress is reported.
        _total = UpdateResources.Initializing;
        _close = UpdateResources.Close;

        // Receives the same cancellation source that RunningUpdateCommand gets, so both work
        // against one token source.
        CancelUpdateCommand = new LoadCancelUpdateViewModelCommand(_navigationStore, _modalNavigationStore, _updateConfig, _cancellationTokenSource,
            _publicationsService, _ioService,  _downloadService);

        // The handler is attached only after this call returns, so the delegate is still null
        // while RunningUpdateCommand.Execute is running synchronously.
        RunningUpdate();

        LoadCompletedViewModelCommandCommand += LoadDownloadcompletedCommand;
    }

    public ICommand CancelUpdateCommand { get; }
    
    public bool ProgressIsIndeterminate
    {
        get => _progressIsIndeterminate;
        set
        {
            if (value != _progressIsIndeterminate)
            { _progressIsIndeterminate = value; RaisePropertyChanged( () => ProgressIsIndeterminate); }
        }
    }

    public int ProgressTotal
    {
        get => _progressTotal;
        set
        {
            // Compares through the getter, which reads the same field, so like the other setters
            // it raises nothing for an unchanged value.
            if (ProgressTotal != value)
            {
                _progressTotal = value;
                RaisePropertyChanged(() => ProgressTotal);
            }
        }
    }

    public int ProgressComponent
    {
        get => _progressComponent;
        set
        {
            if (value != _progressComponent)
            { _progressComponent = value; RaisePropertyChanged( () => ProgressComponent); }
        }
    }

    public string Total
    {
        get => _total;
        set
        {
            if (value != _total)
            { _total = value; RaisePropertyChanged(() => Total); }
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

    public string ComponentName
    {
        get => _componentName;
        set
        {
            if (value != _componentName)
            {
                _componentName = value;
                RaisePropertyChanged(() => ComponentName);
            }
        }
    }

    public string? ResultTotal
    {
        get => _resultTotal;
        set
        {
            if (value != _resultTotal)
            { _resultTotal = value; RaisePropertyChanged(() => ResultTotal); }
        }
    }

    public string? ResultComponent
    {
        get => _resultComponent;
        set
        {
            if (value != _resultComponent)
            { _resultComponent = value; RaisePropertyChanged(() => ResultComponent); }
        }
    }

    public string? Close
    {
        get => _close;
        set
        {
            if (value != _close)
            { _close = value; RaisePropertyChanged(() => Close); }
        }
    }
    public Visibility BtnCloseVisibility
    {
        get => _btnCloseVisibility;
        set
        {
            if (value != _btnCloseVisibility)
            { _btnCloseVisibility = value; RaisePropertyChanged(() => BtnCloseVisibility); }
        }
    }


    /// <summary>
    /// Passes this instance and the download service, but not the license, installation,
    /// deactivation or hardware services.
    /// </summary>
    private void RunningUpdate()
    {
        var command = new RunningUpdateCommand(_navigationStore, _modalNavigationStore, _updateConfig, this, _publicationsService, _ioService, _downloadService,
             _cancellationTokenSource!);

        command.Execute(null);
    }

    /// <summary>
    /// Builds a fresh command on each invocation, so invoking the delegate twice executes two
    /// commands; the download service is not passed on.
    /// </summary>
    private void LoadDownloadcompletedCommand()
    {
        var command = new LoadDownloadCompletedViewModelCommand(_navigationStore, _modalNavigationStore, _updateConfig, _cancellationTokenSource!, _publicationsService, _licenseService,
           _ioService, _installationService, _deactivationService, _hardwareInformationService, _configurationService);

        command.Execute(null);
    }
}
