/*
 * Runs the updater's startup as a chain of checks, and any check that fails calls Shutdown and
 * returns. The order is: copy the command executor into an installed downloader, start security
 * from a JWT argument, refuse a second instance, sign in again when there is no token, load and
 * validate the registration data, self-update, and offer an update that was already downloaded.
 * Unless that update was accepted, it then checks connectivity, authentication and the startup
 * arguments. Only then does it show MainWindow. The single-instance check and the identity event
 * handlers set _closeApplication, and OnStartup reads it right after calling them.
 */
using Microsoft.Win32;
using Zentato.Entities;
using Zentato.Publication.Services;
using Zentato.Security.Configurations;
using Zentato.Security.Providers;
using SelroLin.Components;
using SelroLin.ControlsLibrary;
using SelroLin.ControlsLibrary.Infrastructure.Enums;
using SelroLin.Components.Extensions;
using SelroLin.ExceptionHandler;
using SelroLin.ExceptionHandler.CustomExceptions;
using System;
using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SelroLin.Components;
using SelroLin.Components.Enums;
using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.Managers;
using SelroLin.Infrastructure.Security;
using SelroLin.Resources;
using SelroLin.Windows;
using Zentato.Globalization;

namespace SelroLin
{
    /// <summary>
    ///     Interaction logic for App.xaml.
    /// </summary>
    public partial class App {
        /// <summary>
        /// Set by SearchSameProcess and by both identity handlers. OnStartup and ReLoginAsync read
        /// it after those calls to stop startup.
        /// </summary>
        private bool _closeApplication;

        /// <summary>
        /// Set to true only after OnStartup has passed every check. The MainWindow constructor
        /// skips all setup when it is false.
        /// </summary>
        public static bool IsToRun { get; set; }

        /// <summary>
        /// Created in OnStartup for non-automatic runs or in HasDownloadedUpdate, and null
        /// otherwise, so every LoadingText update checks it first.
        /// </summary>
        private LoadProgress _loadProgress;

        /// <summary>
        /// Holds the JWT taken from the arguments, or the access token after ReLoginAsync. An empty
        /// value makes OnStartup sign in again.
        /// </summary>
        private string token;
        
        private const string EXECUTOR = "SymeZa.ExecutorDeComandos.exe";

        protected override async void OnStartup(StartupEventArgs e) {
            // Verifica se instalado o Zentato Downloader, e se houver executa a atualização do Executor de Comandos
            try {
                // An empty path, which is returned when the downloader is not found, skips the
                // copy. Any exception from the lookup or the copy is swallowed so startup
                // continues.
                var selroLinPath = GetInstallationPath("Zentato Downloader");
                var selroLinBin = Path.Combine(selroLinPath, "Program", "Bin");
                if (!string.IsNullOrWhiteSpace(selroLinPath)) {
                    // Overwrites the executable in the downloader's Program\Bin folder. The source
                    // is a bare file name, so it resolves against the current working directory.
                    File.Copy(EXECUTOR,
                        Path.Combine(selroLinBin, EXECUTOR), true);
                }
            } catch (Exception) {
            }
            // The token is read back from SecurityInternalDefaults after initialization, so it can
            // be null or empty when no JWT was passed.
            SecurityInternalDefaults.InitializeSecurityProperties((int)eZentatoApplications.SelroLin, "", StartupArgs.GetJwt(e.Args));
            token = SecurityInternalDefaults.Jwt;
            CultureInfoProvider.SetCurrentCulture();
            // Evitando que o app seja aberto mais de uma vez
            SearchSameProcess(e);
            // SearchSameProcess has already brought the other instance's window forward, so this
            // one just exits.
            if (_closeApplication) {
                Shutdown();
                return;
            }
            
            // Re-login, pode haver token inválido ou nulo
            if (string.IsNullOrEmpty(token)){
                // ReLoginAsync calls Shutdown itself when a handler flagged closing, so only a
                // return is needed here.
                await ReLoginAsync();
                if (_closeApplication) {
                    return;
                }
            }
            var initializer = new Infrastructure.App.Initializer(e.Args);

            #region INICIALIZING CONFIG

            var updateConfiguration = initializer.LoadUpdateConfigurations();
            // All three registration values must be non-empty. If any one is missing, startup ends
            // with an informational message.
            if(updateConfiguration == null 
                || string.IsNullOrEmpty(updateConfiguration.SerialNumber) 
                || string.IsNullOrEmpty(updateConfiguration.ProductKey) 
                || string.IsNullOrEmpty(updateConfiguration.SystemId)) {
                MessageWindow.Show(UpdateResources.UnableToGetRegistrationData, icon: eMessageType.Information);
                Shutdown();
                return;
            }
            initializer.SetUpAppInfo(updateConfiguration);

            #endregion

            #region HasAuthentication

            var validationService = new ValidationService();
            // Validation uses only the serial number. A failed result shows its own status message
            // and exits.
            var result = validationService.ValidateUpdateAuthentication(updateConfiguration.SerialNumber);
            if(!result.Success) {
                MessageWindow.Show(result.StatusMessage);
                Shutdown();
                return;
            }

            #endregion

            #region HasNewSelroLin

            try {
                // When a newer version of the application exists, it is updated with the original
                // arguments and this instance exits. Any exception from the check or the update
                // also ends startup.
                if(AutoUpdateManager.GetInstance().HasNewSelroLin) {
                    AutoUpdateManager.GetInstance().UpdateSelroLin(e.Args);
                    Shutdown();
                    return;
                }
            } catch {
                MessageWindow.Show(UpdateResources.AutoUpdateError);
                Shutdown();
                return;
            }

            #endregion

            #region HasDownloadedUpdate

            // The result has three states. True means the user accepted installing a pending
            // update, and this is recorded in AppInfo. Null means the user refused, and the
            // application closes. False means nothing is pending.
            var hasDownloadedUpdate = HasDownloadedUpdate();

            if(hasDownloadedUpdate != null && hasDownloadedUpdate == true) {
                AppInfo.GetInstance().AddData("InstallUpdate", true);
            } else if (hasDownloadedUpdate == null) {
                Shutdown();
                return;
            }

            #endregion

            // After an accepted install, the connection, authentication and argument steps are
            // skipped and MainWindow opens directly.
            if(!AppInfo.GetInstance().GetData<bool>("InstallUpdate")){
                // Automatic runs get no progress window, so _loadProgress can still be null in the
                // steps below.
                if(!StartupArgs.IsAutomatic(e.Args)) {
                    LoadProgress.FlushWindowsMessageQueue();
                    _loadProgress = new LoadProgress().CreateAsync();
                    _loadProgress.LoadProgressViewModel.LoadingText =UpdateResources.CheckingConnection;
                }

                #region IS-CONNECTION-UP

                if (!IsConnectionUp()) {
                    Shutdown();
                    return;
                }

                #endregion

                // The unhandled-exception logger is attached only on this path, after connectivity
                // has been confirmed.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                #region Authentication

                if(_loadProgress != null)
                    _loadProgress.LoadProgressViewModel.LoadingText = UpdateResources.LoadingConfig;
                
                try {
                    if (!Authentication.IsValidZentato()) {
                        Shutdown();
                        return;
                    }
                } catch (Exception ex) {
                    // The failure is logged under Authenticating before the message is shown and
                    // the application closes.
                    UpdateLogLocal.GetInstance().Register(eUpdateActions.Authenticating, "Error", false, SelroLin.ExceptionHandler.ExceptionService.GetMessageToZentato(ex));
                    MessageWindow.Show(ex, icon: eMessageType.Information, debug: false);
                    Shutdown();
                    return;
                }

                #endregion

                #region EXECUTE-ARGS

                if(_loadProgress != null)
                    _loadProgress.LoadProgressViewModel.LoadingText = UpdateResources.Starting;

                try {
                    // ExecuteA runs before IsAutomatic and ForceUpdate are read from AppInfo. An
                    // automatic run without ForceUpdate requires HasNewUpdate to find something.
                    // Otherwise it throws NotSupportedException, which is handled below.
                    StartupArgs.ExecuteA(e.Args, AppInfo.GetInstance());
                    // ReSharper disable once PossibleInvalidOperationException
                    if(AppInfo.GetInstance().GetData<bool>("IsAutomatic") && !AppInfo.GetInstance().GetData<bool>("ForceUpdate")) {
                        if(!HasNewUpdate()) {
                            throw new NotSupportedException("To Force Update you must have at least one new update");
                        }
                    }
                    StartupArgs.ExecuteAC(e.Args, AppInfo.GetInstance());
                } catch (Exception ex) {
                    // That NotSupportedException is logged with its own message and a true flag.
                    // Any other exception is logged through ExceptionService.GetMessage with
                    // false. Both cases end startup.
                    if (ex is NotSupportedException) {
                        UpdateLogLocal.GetInstance().Register(eUpdateActions.GeneralProcess, ex.Message, true, ExceptionService.GetMessageToZentato(ex));
                    } else {
                        UpdateLogLocal.GetInstance().Register(eUpdateActions.GeneralProcess, ExceptionService.GetMessage(ex), false, ExceptionService.GetMessageToZentato(ex));
                    }
                    Shutdown();
                    return;
                }

                #endregion
            }
            // This must be set before MainWindow is constructed, or the constructor skips
            // InitializeComponent.
            IsToRun = true;
            base.OnStartup(e);
            // Ends the progress window's separate dispatcher thread before the main window
            // appears.
            _loadProgress?.Dispatcher.InvokeShutdown();
            new MainWindow().Show();
        }

        /// <summary>
        /// Stops the progress window's dispatcher thread, when there is one, and then the main
        /// dispatcher, so no UI thread is left running.
        /// </summary>
        protected override void OnExit(ExitEventArgs e) {
            if(_loadProgress != null) {
                LoadProgress.FlushWindowsMessageQueue();
                _loadProgress.Dispatcher.InvokeShutdown();
            }
            Dispatcher.InvokeShutdown();
            base.OnExit(e);
        }

        /// <summary>
        /// Scans the subkeys of the machine-wide Uninstall key for a DisplayName exactly equal to
        /// appName and returns its InstallLocation. A match without InstallLocation makes the scan
        /// continue. It returns an empty string when the key is absent, nothing matches, or any
        /// exception occurs.
        /// </summary>
        private static string GetInstallationPath(string appName) {
            try {
                const string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                using(var rk = Registry.LocalMachine.OpenSubKey(uninstallKey)) {
                    if(rk == null)
                        return string.Empty;
                    foreach(var skName in rk.GetSubKeyNames()) {
                        using(var sk = rk.OpenSubKey(skName)) {
                            var displayName = sk.GetValue("DisplayName");
                            if(displayName == null || displayName.ToString() != appName)
                                continue;
                            var installPath = sk.GetValue("InstallLocation");
                            if(installPath != null) {
                                return installPath.ToString();
                            }
                        }
                    }
                }
            } catch (Exception) {
            }
            return "";
        }

        private void SearchSameProcess(StartupEventArgs e) {
            // Nao executa nada se o comando for -f
            if (Array.IndexOf(e.Args, "-f") >= 0) {
                return;
            }

            // Looks for another process started from the same executable path. When one is found,
            // it is brought to the front and this instance is marked to close.
            var processRunning = ProcessExtensions.GetSamePathRunningProcess(Process.GetCurrentProcess());
            if (processRunning != null) {
                ProcessExtensions.BringWindowToFront(processRunning, "SelroLin");
                _closeApplication = true;
            }
        }

        /// <summary>
        /// Checks the product temp path for a downloaded update. If one is there, it makes sure a
        /// progress window shows the installing text and asks the user. Yes returns true, and any
        /// other answer returns null.
        /// </summary>
        private bool? HasDownloadedUpdate() {
            var helpers = new UpdateHelper(AppInfo.GetInstance().ProductTempPath);
            if(helpers.HasDownloadedUpdate()) {

                if(_loadProgress != null) {
                    _loadProgress.LoadProgressViewModel.LoadingText = UpdateResources.InstallingWaitZentatoStarts;
                } else {
                    LoadProgress.FlushWindowsMessageQueue();
                    _loadProgress = new LoadProgress().CreateAsync();
                    _loadProgress.LoadProgressViewModel.LoadingText = UpdateResources.InstallingWaitZentatoStarts;
                }

                var msgResult = MessageWindow.Show(UpdateResources.InstallUpdate, icon: eMessageType.Information, showCancelButton: true, btnYesText: UpdateResources.Yes, btnNoText: UpdateResources.No);
                if(msgResult == true) {
                    return true;
                }
                return null;
            }
            
            return false;
        }

        /// <summary>
        /// Narrows the publications step by step: fetch the packages, apply
        /// RealsceneAndRenderUpFix, get the current program's publication id (0 means none), select
        /// that program's publications, then apply RemoveUpdatedPublications. An empty result at
        /// any step returns false. On success, the count of UI-visible publications is stored under
        /// PublicationsPackageCount.
        /// </summary>
        private bool HasNewUpdate() {
            var publicationsPackage = PublicationsHelper.GetPublicationsPackages(false);
            if(publicationsPackage == null || publicationsPackage.Count == 0)
                return false;

            RealsceneAndRenderUpFix.Execute(publicationsPackage);

            var id = PublicationsHelper.GetCurrentProgramPublicationId(publicationsPackage);
            if(id == 0)
                return false;

            var enumerable = publicationsPackage.GetPublicationsBySelectedProgram(id);
            if(enumerable == null || enumerable.Count == 0)
                return false;

            var publications = PublicationsHelper.RemoveUpdatedPublications(enumerable);
            if(publications == null || publications.Count <= 0) {
                return false;
            }

            AppInfo.GetInstance().AddData("PublicationsPackageCount", publications.Where(p => p.IsVisibleOnUI).Count());
            return true;
        }

        /// <summary>
        /// Shows a message when the services cannot be reached. The caller shuts down on false.
        /// </summary>
        private bool IsConnectionUp() {
            var isConnectionUp = ConnectionUpManager.GetInstance().SetServicesConnectionUp();
            if(!isConnectionUp) {
                MessageWindow.Show(UpdateResources.UnableConnectServers); ;
            }
            return isConnectionUp;
        }

        /// <summary>
        /// Attached by ReLoginAsync before SignIn. When its condition holds, it shows the locked
        /// message and sets the close flag, which ReLoginAsync checks after SignIn returns.
        /// </summary>
        private void _identityControl_OnUserLoggedIn(object sender, EventArgs e) {
            if(IdentityProvider.GetIdentityControl().IdentityStatus == null && !IdentityProvider.GetIdentityControl().IdentityStatus.IsInternalUser) {
                MessageWindow.Show(UpdateResources.UpdateLocked);
                _closeApplication = true;                
            }
        }
        
        /// <summary>
        /// Every logout marks the application to close and shuts down the dispatcher. The error
        /// message with the login code and detail appears only when the code is non-empty and is
        /// not CanceledByUser, compared without regard to case.
        /// </summary>
        private void _identityControl_OnUserLoggedOut(object sender, EventArgs e) {
            _closeApplication = true;
            var code = IdentityProvider.GetIdentityControl().IdentityStatus.LoginCode;
            if (!string.IsNullOrEmpty(code) && !code.Equals("CanceledByUser", StringComparison.OrdinalIgnoreCase)) {
                MessageWindow.Show(UpdateResources.UnableToAuthenticate + " " + code + " | " +
                                   IdentityProvider.GetIdentityControl().IdentityStatus.LoginMessageDetail);
            }
            Current.Dispatcher.InvokeShutdown();
        }
        
        /// <summary>
        /// Resets the identity control, starts security again without a JWT, and attaches both
        /// handlers before SignIn so they can flag closing while signing in. The token becomes null
        /// if the control or its status is missing.
        /// </summary>
        public async Task ReLoginAsync() {
            IdentityProvider.ResetControl();
            SecurityInternalDefaults.InitializeSecurityProperties((int)eZentatoApplications.SelroLin);
            IdentityProvider.GetIdentityControl().OnUserLoggedIn += _identityControl_OnUserLoggedIn;
            IdentityProvider.GetIdentityControl().OnUserLoggedOut += _identityControl_OnUserLoggedOut;
            await IdentityProvider.GetIdentityControl().SignIn();
            token = IdentityProvider.GetIdentityControl()?.IdentityStatus?.AccessToken;
            if (_closeApplication) {
                Shutdown();
            }
        }
        
        /// <summary>
        /// SingleMessageException is also shown to the user, and every unhandled exception is
        /// logged to the local update log.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            var ex = (Exception)e.ExceptionObject;
            if(ex is SingleMessageException) {
                MessageWindow.Show(ex);
            }
            UpdateLogLocal.GetInstance().Register(eUpdateActions.GeneralProcess, ExceptionService.GetMessage(ex), false, SelroLin.ExceptionHandler.ExceptionService.GetMessageToZentato(ex));
        }

        /// <summary>
        /// Only SingleMessageException is shown to the user, and the base handler always runs
        /// afterwards.
        /// </summary>
        protected override void OnNavigationFailed(System.Windows.Navigation.NavigationFailedEventArgs e) {
            if(e.Exception is SingleMessageException) {
                MessageWindow.Show(e.Exception, debug: false);
            }
            base.OnNavigationFailed(e);
        }
    }
}
