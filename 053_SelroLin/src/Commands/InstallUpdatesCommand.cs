/*
 * Runs the install phase of an update as an async command. It greys out the window's Close menu
 * item, calls KillCurrentZentatoProcess, then copies the updated files on a pool thread while the
 * IO service reports progress through ChangeProgress. It then reports the update to the license,
 * publication, hardware and deactivation services, cleans the temp folder, writes the update flag,
 * may relaunch the program and shuts the application down. Any exception along the way re-enables
 * Close and replaces the modal with an error message view, and no later step runs.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Infraestructure.Extensions;
using SelroLin.Infraestructure.Helpers;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Progress;
using SelroLin.Model.Publications.Entities;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using SelroLin.ViewModels;
using SelroLin.Views.UserControlViews;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace SelroLin.Commands
{
    internal class InstallUpdatesCommand : AsyncCommandBase
    {
        /// <summary>
        /// Win32 menu flags and the system-menu command id for Close. EnableMenuItem gets MF_GRAYED
        /// to disable the item and MF_ENABLED to restore it.
        /// </summary>
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_ENABLED = 0x00000000;
        private const uint SC_CLOSE = 0xF060;

        /// <summary>
        /// These user32 imports work on the main window handle to reach its system menu and grey
        /// out or restore the Close entry. GetSystemMenu with bRevert false returns the existing
        /// menu rather than resetting it.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);

        /// <summary>
        /// Relative folder looked up under ProductTempPath; whether it exists decides the argument
        /// given to CreateUpdateFlag.
        /// </summary>
        private const string MATERIALSFOLDER = @"System\materials";

        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly InstallUpdatesViewModel _installUpdatesViewModel;
        private readonly UpdateConfig _updateConfig;
        private readonly IPublicationsService _publicationsService;
        private readonly ILicenseService _licensesService;
        private readonly IIOService _ioService;
        private readonly IInstallationService _installationService;
        private readonly IDeactivationService _deactivationService;
        private readonly IHardwareInformationService _hardwareInformationService;
        /// <summary>
        /// CopyUpdatedFiles receives this token source. A cancellation seen after finalizing only
        /// skips the relaunch; last run and shutdown still follow.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IConfigurationService _configurationsService;

        public InstallUpdatesCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, InstallUpdatesViewModel installUpdatesViewModel, UpdateConfig updateConfig,
            IPublicationsService publicationsService, ILicenseService licensesService, IIOService ioService, IInstallationService installationService, CancellationTokenSource cancellationTokenSource,
            IDeactivationService deactivationService, IHardwareInformationService hardwareInformationService, IConfigurationService configurationsService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _installUpdatesViewModel = installUpdatesViewModel;
            _updateConfig = updateConfig;
            _publicationsService = publicationsService;
            _licensesService = licensesService;
            _ioService = ioService;
            _installationService = installationService;
            _cancellationTokenSource = cancellationTokenSource;

            // Registers ChangeProgress with the IO service at construction, before any
            // ExecuteAsync call, so progress raised during the copy lands in the bound view model.
            _ioService.SetReportInstallationProgressAction(ChangeProgress);
            _deactivationService = deactivationService;
            _hardwareInformationService = hardwareInformationService;
            _configurationsService = configurationsService;
        }

        public async override Task ExecuteAsync(object parameter)
        {
            try
            {
                // Close is greyed first so the window cannot be closed from the system menu while
                // files are replaced. Only the error path below re-enables it, because success
                // ends in Shutdown.
                this.DisableUIButtons();

                // The bar is indeterminate with no step text while the process is being killed,
                // since that step reports no item counts.
                this.SetIndeterminateProgress(true, null);
                // The kill runs on a pool thread so the UI keeps rendering. Awaiting it means
                // copying starts only after the call returns.
                await Task.Run(() =>
                {
                    _installationService.KillCurrentZentatoProcess();
                });

                // Checked after the kill. The ArgumentException goes straight to the outer catch
                // and shows as an error modal without copying anything.
                if (_updateConfig.InstallationData.Parameters == null)
                {
                    throw new ArgumentException("Installation parameters cannot be null.", "Parameters");
                }

                // Read before CopyUpdatedFiles and before CleanFolder runs on the same temp path.
                var hasMaterialsFile = Directory.Exists(Path.Combine(_updateConfig.ProductTempPath, MATERIALSFOLDER));
                await Task.Run(() =>
                {
                    _installationService.CopyUpdatedFiles(_updateConfig.InstallationData, _cancellationTokenSource);
                });

                // From here the bar is indeterminate with the finalizing text. Passing true clears
                // the Description and Status left over from the last copy progress report.
                this.SetIndeterminateProgress(true, UpdateResources.Finalizing, true);

                // The inner catch only logs to Serilog and rethrows, so failures in the server
                // calls or cleanup still reach the outer catch for the error modal.
                try
                {
                    // The server calls run one after another. If any throws, the later calls,
                    // cleanup, relaunch and shutdown are all skipped.
                    await _licensesService.PutLicenseLastUpdateAsync();

                    await _publicationsService.PostUpdatesAsync();

                    await _hardwareInformationService.SendExtendedHardwareInformationAsync();

                    // Server deactivation by serial number happens only when the installation
                    // service reports an update revision.
                    if (_installationService.HasUpdateRevision())
                    {
                        await _deactivationService.DeactivateZentatoOnServerAsync(_updateConfig.SerialNumber);
                    }

                    // Cleaning and flag creation run together on a pool thread, and only after
                    // every server call has succeeded.
                    await Task.Run(() =>
                    {
                        _ioService.CleanFolder(_updateConfig.ProductTempPath);
                        _ioService.CreateUpdateFlag(hasMaterialsFile);
                    });

                    // The finish message is shown before the cancellation check, so it appears
                    // whether or not cancellation was requested.
                    MessageWindow.Show(UpdateResources.UpdateFinished, "SelroLin", Model.Commom.Enums.eMessageType.Information, true, UpdateResources.OK);

                    // Relaunch needs no cancellation request, silent mode off and OpenZentato set.
                    // Exceptions from starting the process are discarded, so last run and shutdown
                    // still follow.
                    if (!_cancellationTokenSource.Token.IsCancellationRequested && !_updateConfig.IsSilentMode)
                    {
                        try
                        {
                            if (_updateConfig.OpenZentato)
                            {
                                new Process().StartZentato(_updateConfig.InstalledProductPath.FullName, _updateConfig.ExePath, _updateConfig.StartupArgs);
                            }
                        }
                        catch { }
                    }

                    // Last run is stamped with local time, after the optional relaunch.
                    await _configurationsService.UpdateLastRunAsync(DateTime.Now);

                    Serilog.Log.Information("Update finalized.");
                    // The log is flushed before Shutdown so the final entry is written as the
                    // application exits.
                    Serilog.Log.CloseAndFlush();
                    System.Windows.Application.Current.Shutdown();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "Error running InstallUpdatesCommand");
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Closes the current modal, restores the Close menu item greyed at the start, then
                // shows the handled exception text in a new error modal.
                _modalNavigationStore.Close();
                _ = EnableMenuItem(GetSystemMenu(new WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle, false), SC_CLOSE, MF_ENABLED);
                ErrorMessageViewModel errorMessageViewModel = new ErrorMessageViewModel(
                    _modalNavigationStore,
                    ExceptionHandler.HandleException(ex),
                    "SelroLin",
                    Model.Commom.Enums.eMessageType.Error);
                _modalNavigationStore.CurrentViewModel = errorMessageViewModel;
            }
        }

        /// <summary>
        /// Callback for IO service progress. It switches the bar to determinate and copies the
        /// report fields, formatting Status as current over total; for example, CurrentItem 3 and
        /// TotalItems 12 give "3/12".
        /// </summary>
        public void ChangeProgress(InstallProgressInfo installProgressInfo)
        {
            _installUpdatesViewModel.ProgressIsIndeterminate = false;
            _installUpdatesViewModel.InstallationStep = installProgressInfo.InstallationStep;
            _installUpdatesViewModel.Description = installProgressInfo.Description;
            _installUpdatesViewModel.Status = installProgressInfo.CurrentItem + "/" + installProgressInfo.TotalItems;
            _installUpdatesViewModel.Percentage = installProgressInfo.Percentage;
        }

        /// <summary>
        /// Sets the bar mode and step text. With showText true, Description and Status are cleared;
        /// otherwise they keep their last values.
        /// </summary>
        private void SetIndeterminateProgress(bool isIndeterminate, string installationStep, bool showText = false)
        {
            _installUpdatesViewModel.ProgressIsIndeterminate = isIndeterminate;
            _installUpdatesViewModel.InstallationStep = installationStep;

            if (showText)
            {
                _installUpdatesViewModel.Description = string.Empty;
                _installUpdatesViewModel.Status = string.Empty;
            }
        }

        private void DisableUIButtons()
        {
            // Needs Application.Current.MainWindow to be set, since its handle is the one whose
            // system menu is changed.
            IntPtr hWnd = new WindowInteropHelper(System.Windows.Application.Current.MainWindow).Handle;
            IntPtr hMenu = GetSystemMenu(hWnd, false);
            _ = EnableMenuItem(hMenu, SC_CLOSE, MF_GRAYED);
        }
    }
}
