/*
 * Runs the application's startup sequence as an async command. It shows a loading modal, then
 * loads and checks the update configuration, validates the serial number, flags an already
 * downloaded update, runs the remaining validation and the automatic setting, triggers the
 * automatic check and closes the modal. Every step reads or updates the one injected UpdateConfig,
 * so each step relies on what earlier steps loaded or checked. An exception from any awaited step
 * stops the sequence and replaces the modal with an error view.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Exceptions;
using SelroLin.Application.Exceptions.Errors;
using SelroLin.Infraestructure.Extensions;
using SelroLin.Infraestructure.Helpers;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Commom.Enums;
using SelroLin.Model.Results.Entities;
using SelroLin.Stores;
using SelroLin.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace SelroLin.Commands
{
    public class SetUpInitialConfigurationCommand : AsyncCommandBase
    {
        private readonly MainWindowViewModel _mainWindowViewModel;
        /// <summary>
        /// Setting CurrentViewModel on this store shows a modal and Close removes it; the command
        /// uses it for the loading view and, on failure, for the error view.
        /// </summary>
        private readonly ModalNavigationStore _modalNavigationStore;
        /// <summary>
        /// Shared config instance that the startup steps read or update; later steps depend on the
        /// values earlier steps checked or set.
        /// </summary>
        private readonly UpdateConfig _updateConfig;
        private readonly IConfigurationService _configurationService;
        private readonly IIOService _ioService;
        private readonly IValidationService _validationService;
        private readonly ILicenseService _licenseService;
        private readonly IDeactivationService _deactivationService;
        private readonly IPublicationsService _publicationsService;

        public SetUpInitialConfigurationCommand(MainWindowViewModel mainWindowViewModel,
                                                ModalNavigationStore modalNavigationStore,
                                                UpdateConfig updateConfig,
                                                IConfigurationService configurationService,
                                                IIOService ioService,
                                                IValidationService validationService,
                                                ILicenseService licenseService,
                                                IDeactivationService deactivationService,
                                                IPublicationsService publicationsService)
        {
            _mainWindowViewModel = mainWindowViewModel;
            _modalNavigationStore = modalNavigationStore;
            _updateConfig = updateConfig;
            _configurationService = configurationService;
            _ioService = ioService;
            _validationService = validationService;
            _licenseService = licenseService;
            _deactivationService = deactivationService;
            _publicationsService = publicationsService;
        }

        /// <summary>
        /// The parameter is ignored. HideLoading is reached only when every step completes;
        /// otherwise the catch block closes the loading modal itself before showing the error.
        /// </summary>
        public override async Task ExecuteAsync(object parameter)
        {
            try
            {
                ShowLoading();

                await LoadUpdateConfigurationsAsync();
                await ValidateUpdateAuthenticationAsync();
                CheckDownloadedUpdate();
                await IsValidZentatoAsync();
                // The automatic setting is awaited here so it is loaded before the automatic check
                // runs and any exception it raises is handled by this try block.
                await IsAutomaticAsync();
                ExecuteAutomaticCheck();

                HideLoading();
            }
            catch (Exception e)
            {
                // A NotSupportedException triggers the app's CloseApp, and this same handler still
                // goes on to build and show the error modal afterwards.
                if (e is NotSupportedException)
                    ((App)System.Windows.Application.Current).CloseApp();

                _modalNavigationStore.Close();
                // ExceptionHandler turns the exception into the content the error view shows, for
                // example the CustomException raised for a missing serial number.
                ErrorMessageViewModel viewModel = new(_modalNavigationStore, ExceptionHandler.HandleException(e));
                _modalNavigationStore.CurrentViewModel = viewModel;
            }
        }

        private async Task LoadUpdateConfigurationsAsync()
        {
            await _configurationService.SetUpdateConfigAsync();

            // The config is checked only after SetUpdateConfigAsync has run; a null instance or an
            // empty serial number, product key or system id stops startup before SetUpAppAsync.
            if (_updateConfig is null || string.IsNullOrEmpty(_updateConfig.SerialNumber)
                                      || string.IsNullOrEmpty(_updateConfig.ProductKey)
                                      || string.IsNullOrEmpty(_updateConfig.SystemId))
            {

                throw new CustomException<ConfigurationErrors>(ConfigurationErrors.SetUp, null);
            }

            await _configurationService.SetUpAppAsync();
        }

        private async Task ValidateUpdateAuthenticationAsync()
        {
            // The serial number is known to be non-empty here because
            // LoadUpdateConfigurationsAsync ran first; a failed result's StatusMessage becomes the
            // inner exception.
            OperationResult updateAuthenticationResult = await _validationService.ValidateUpdateAuthenticationAsync(_updateConfig.SerialNumber);
            if (!updateAuthenticationResult.Success)
                throw new CustomException<ValidationErrors>(ValidationErrors.InvalidSerialNumber, new Exception(updateAuthenticationResult.StatusMessage));
        }

        private void CheckDownloadedUpdate()
        {
            // This only raises the flag; when no downloaded update is found, the existing
            // HasUpdateDownloaded value is left unchanged.
            if (_ioService.HasDownloadedUpdate(_updateConfig))
            {
                _updateConfig.SetHasUpdateDownloaded(true);
            }
        }

        private async Task IsValidZentatoAsync()
        {
            await _validationService.IsValidZentatoAsync(_updateConfig);
        }

        private async Task IsAutomaticAsync()
        {
            await _configurationService.IsAutomaticAsync();
        }

        private async Task CanForceUpdateAsync()
        {
            if (_updateConfig.IsAutomatic && !_updateConfig.ForceUpdate && !await _publicationsService.HasNewUpdateAsync())
                throw new NotSupportedException();
        }

        private void ExecuteAutomaticCheck()
        {
            try
            {
                // Any exception here is swallowed, so a failing automatic check never reaches the
                // outer catch and never stops HideLoading from closing the loading modal.
                _updateConfig.ExecuteAutomaticCheck();
            }
            catch (Exception)
            {
                return;
            }
        }

        private void ShowLoading()
        {
            LoadingViewModel loadingViewModel = new();
            _modalNavigationStore.CurrentViewModel = loadingViewModel;
        }

        private void HideLoading()
        {
            _modalNavigationStore.Close();
        }
    }
}
