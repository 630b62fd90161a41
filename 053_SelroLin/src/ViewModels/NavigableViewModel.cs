/*
 * Runs an update window that shows one page at a time (start, running update, completed) under a
 * shared Update button and Close button. The text, visibility, enabled state and command of both
 * buttons are rewritten for each page and for each selected tab of the start page, and the state
 * is kept in NavigableModel behind forwarding properties. Observers on StartViewModel flags
 * rebuild the buttons when those flags change. Update_Execute orders the selected components,
 * stores them in AppInfo and moves to the running page; when that page's Done changes, the flow
 * either closes on cancel or moves to the completed page, where Install_Execute starts
 * installation. AppInfo flags such as SilentMode and IsAutomatic let the class press its own
 * Update button or ask for the window to be shown.
 */
using SelroLin.Infrastructure.Helpers;
using SelroLin.ControlsLibrary;
using SelroLin.ControlsLibrary.Infrastructure.Enums;
using SelroLin.Components;
using System;
using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.Observers;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Zentato.Entities;
using Zentato.Entities.Enums;
using SelroLin.Infrastructure.RelayCommands;
using SelroLin.Models;
using SelroLin.Windows;
using SelroLin.Resources;
using SelroLin.Infrastructure.Managers;
using SelroLin.Views.UserControlViews;
using System.Windows;

namespace SelroLin.ViewModels
{
    /// <summary>
    /// ViewModel que gerencia as Views de navegação
    /// </summary>
    public class NavigableViewModel : ObservableObject
    {
        /// <summary>
        /// Observer that maps StartViewModel properties to the button handlers below; it is kept in
        /// a field for the life of this view model.
        /// </summary>
        private PropertyObserver<StartViewModel> _observerStartViewModel;
        /// <summary>
        /// Observer on the running page's Done property; each Update_Execute replaces it with one
        /// for the new RunningUpdateViewModel.
        /// </summary>
        private PropertyObserver<RunningUpdateViewModel> _observerRunningUpdateViewModel;

        private NavigableModel _navigableModel;

        /// <summary>
        /// Backing value for ShowWindow, which is set to true for automatic runs that find updates
        /// and to false once installation starts.
        /// </summary>
        private bool _showWindow;

        #region Propriedades

        /// <summary>
        /// Model utilizado nessa ViewModel
        /// </summary>
        public NavigableModel NavigableModel
        {
            get { return _navigableModel; }
            set
            {
                if (value != _navigableModel)
                {
                    _navigableModel = value;
                    RaisePropertyChanged(() => NavigableModel);
                }
            }
        }

        private StartViewModel _startViewModel;

        /// <summary>
        /// ViewModel utilizada nessa ViewModel
        /// </summary>
        public StartViewModel StartViewModel
        {
            get { return _startViewModel; }
            set
            {
                if (value != _startViewModel)
                {
                    _startViewModel = value;
                    RaisePropertyChanged(() => StartViewModel);
                }
            }
        }

        private RunningUpdateViewModel _runningUpdateViewModel;

        /// <summary>
        /// ViewModel utilizada no processo de RunningUpdate
        /// </summary>
        public RunningUpdateViewModel RunningUpdateViewModel
        {
            get { return _runningUpdateViewModel; }
            set
            {
                if (value != _runningUpdateViewModel)
                {
                    _runningUpdateViewModel = value;
                    RaisePropertyChanged(() => RunningUpdateViewModel);
                }
            }
        }

        private CompletedViewModel _completedViewModel;

        /// <summary>
        /// ViewModel utilizada no processo de completed
        /// </summary>
        public CompletedViewModel CompletedViewModel
        {
            get { return _completedViewModel; }
            set
            {
                if (value != _completedViewModel)
                {
                    _completedViewModel = value;
                    RaisePropertyChanged(() => CompletedViewModel);
                }
            }
        }

        private ObservableObject _currentPageViewModel;

        /// <summary>
        /// ViewModel corrente sendo utilizada
        /// </summary>
        public ObservableObject CurrentPageViewModel
        {
            get { return _currentPageViewModel; }
            set
            {
                if (value != _currentPageViewModel)
                {
                    _currentPageViewModel = value;
                    RaisePropertyChanged(() => CurrentPageViewModel);
                }
            }
        }

        /// <summary>
        /// Valor do botão Update da View atual
        /// </summary>
        public string BtnUpdateContent
        {
            // All Btn* properties read and write NavigableModel directly, so NavigableModel must
            // be assigned before any of them is used, which is why the constructor creates it
            // first.
            get { return NavigableModel.BtnUpdateContent; }
            set
            {
                // Notification is raised only on a real change, so setting the same text twice
                // raises nothing.
                if (value != NavigableModel.BtnUpdateContent)
                {
                    NavigableModel.BtnUpdateContent = value;
                    RaisePropertyChanged(() => BtnUpdateContent);
                }
            }
        }

        /// <summary>
        /// Valor do botão Close da View atual
        /// </summary>
        public string BtnCloseContent
        {
            get { return NavigableModel.BtnCloseContent; }
            set
            {
                if (value != NavigableModel.BtnCloseContent)
                {
                    NavigableModel.BtnCloseContent = value;
                    RaisePropertyChanged(() => BtnCloseContent);
                }
            }
        }

        /// <summary>
        /// Visibilidade do botão de Update
        /// </summary>
        public Visibility BtnUpdateVisibility
        {
            get { return NavigableModel.BtnUpdateVisibility; }
            set
            {
                if (value != NavigableModel.BtnUpdateVisibility)
                {
                    NavigableModel.BtnUpdateVisibility = value;
                    RaisePropertyChanged(() => BtnUpdateVisibility);
                }
            }
        }

        /// <summary>
        /// Poder de ação do botão de Update
        /// </summary>
        public bool BtnUpdateCanExecute
        {
            get { return NavigableModel.BtnUpdateCanExecute; }
            set
            {
                if (value != NavigableModel.BtnUpdateCanExecute)
                {
                    NavigableModel.BtnUpdateCanExecute = value;
                    RaisePropertyChanged(() => BtnUpdateCanExecute);
                }
            }
        }

        /// <summary>
        /// Poder de ação do botão de Close
        /// </summary>
        public bool BtnCloseCanExecute
        {
            get { return NavigableModel.BtnCloseCanExecute; }
            set
            {
                if (value != NavigableModel.BtnCloseCanExecute)
                {
                    NavigableModel.BtnCloseCanExecute = value;
                    RaisePropertyChanged(() => BtnCloseCanExecute);
                }
            }
        }

        /// <summary>
        /// Propriedade utilizado para exibir ou não a janela no modo automático
        /// </summary>
        public bool ShowWindow
        {
            get { return _showWindow; }
            set
            {
                if (value != _showWindow)
                {
                    _showWindow = value;
                    // Setting the same value again raises nothing, which is why callers that must
                    // always notify the view call RaisePropertyChanged again themselves.
                    RaisePropertyChanged(() => ShowWindow);
                }
            }
        }

        private ICommand _btnCloseCommand;
        public ICommand CloseCommand
        {
            get
            {
                // Lazily creates a command that closes the main window, for callers that read it
                // before any page has set one.
                if (_btnCloseCommand == null)
                {
                    _btnCloseCommand = RelayCommand.Set(r => CloseCommand_Execute());
                    return _btnCloseCommand;
                }

                return _btnCloseCommand;
            }
            set
            {
                // Only values whose runtime type is exactly RelayCommand are stored; any other
                // ICommand is silently ignored and the old command stays.
                if (value.GetType() == typeof(RelayCommand))
                {
                    _btnCloseCommand = value;
                    RaisePropertyChanged(() => CloseCommand);
                }
            }
        }

        private ICommand _btnUpdateCommand;

        public ICommand BtnUpdateCommand
        {
            get
            {
                if (_btnUpdateCommand == null)
                {
                    // The default Update command does nothing until a page or tab handler replaces
                    // it.
                    _btnUpdateCommand = RelayCommand.Set(r => Dummy_Execute());
                    return _btnUpdateCommand;
                }

                return _btnUpdateCommand;
            }
            set
            {
                if (value.GetType() == typeof(RelayCommand))
                {
                    _btnUpdateCommand = value;
                    RaisePropertyChanged(() => BtnUpdateCommand);
                }
            }
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Construtor da Classe
        /// </summary>
        public NavigableViewModel()
        {
            // When the app is not set to run, or an install has already been flagged by
            // Install_Execute, construction stops here and no model, page or observer is created.
            if (!App.IsToRun || AppInfo.GetInstance().GetData<bool>("InstallUpdate")) return;

            _navigableModel = new NavigableModel();
            BtnUpdateCanExecute = false;
            BtnUpdateVisibility = Visibility.Hidden;
            BtnUpdateContent = UpdateResources.Update;

            _startViewModel = new StartViewModel();
            // Each registered handler is tied to one StartViewModel property; the handlers below
            // return early when their flag is false, so only the tab that becomes the default one
            // changes the buttons.
            _observerStartViewModel =
                new PropertyObserver<StartViewModel>(StartViewModel)
                    .RegisterHandler(s => s.CheckingDone, CheckingDone)
                    .RegisterHandler(s => s.BtnConfigurationIsDefault, ConfigurationIsDefault)
                    .RegisterHandler(s => s.BtnUpdateIsDefault, UpdateIsDefault)
                    .RegisterHandler(s => s.BtnStatusIsDefault, StatusIsDefault)
                    .RegisterHandler(s => s.BtnRestorationIsDefault, RestorationIsDefault)
                    .RegisterHandler(s => s.AllowUpdate, AllowUpdate);

            // Shows the start page; through InitializeUI this also hides the Update button and
            // sets the no-op Update command and the plain Close command.
            ChangeViewModel(StartViewModel, typeof(StartView));
        }

        /// <summary>
        /// Starts an automatic check only outside tray-icon mode and only when IsAutomatic or
        /// AutomaticCheck is set; otherwise nothing happens.
        /// </summary>
        public void InitializeView()
        {
            if (AppInfo.GetInstance().GetData<bool>("IsTrayIcon") == false)
                if (AppInfo.GetInstance().GetData<bool>("IsAutomatic") ||
                    AppInfo.GetInstance().GetData<bool>("AutomaticCheck"))
                    ExecuteAutomaticCheck();
        }

        /// <summary>
        /// Status tab: only Close stays usable and the Update button is hidden and disabled.
        /// </summary>
        private void StatusIsDefault(StartViewModel obj)
        {
            if (!obj.BtnStatusIsDefault) return;

            BtnCloseContent = UpdateResources.Close;
            BtnUpdateVisibility = Visibility.Hidden;
            BtnUpdateCanExecute = false;
        }

        /// <summary>
        /// Update tab: the Update button starts hidden and disabled, then one of two cases may turn
        /// it back on; if neither matches, it stays hidden and keeps its previous command.
        /// </summary>
        private void UpdateIsDefault(StartViewModel obj)
        {
            if (!obj.BtnUpdateIsDefault) return;

            BtnCloseContent = UpdateResources.Close;
            BtnUpdateVisibility = Visibility.Hidden;
            BtnUpdateCanExecute = false;

            var forceUpdateValue = obj.UpdatesViewModel.ForceUpdateValue;

            // Normal case: the button becomes Update, it is enabled only while StartViewModel
            // allows updating, and clicking it runs Update_Execute.
            if (obj.OnlyUpdate && !forceUpdateValue)
            {
                BtnUpdateVisibility = Visibility.Visible;
                BtnUpdateContent = UpdateResources.Update;
                BtnUpdateCanExecute = obj.AllowUpdate;
                BtnUpdateCommand = RelayCommand.Set(r => Update_Execute());
                if (AppInfo.GetInstance().GetData<bool>("IsAutomatic"))
                {
                    // The explicit raise after the assignment makes sure the view is told even
                    // when ShowWindow was already true, since the setter raises nothing in that
                    // case.
                    ShowWindow = true;
                    RaisePropertyChanged(() => ShowWindow);
                }
            }
            // Checagem forçada
            else if (forceUpdateValue && obj.CheckingDone)
            {
                BtnUpdateVisibility = Visibility.Visible;
                BtnUpdateContent = UpdateResources.Check;
                BtnUpdateCanExecute = !obj.UpdatesViewModel.Worker.IsBusy;
                BtnUpdateCommand = RelayCommand.Set(r => ForceCheck_Execute());
            }

            CloseCommand = RelayCommand.Set(e => CloseCommand_Execute());
        }

        /// <summary>
        /// Configuration tab: Update becomes an enabled Save button, and Close first resets the
        /// configuration through ConfigurationsCloseCommand_Execute before closing.
        /// </summary>
        private void ConfigurationIsDefault(StartViewModel obj)
        {
            if (!obj.BtnConfigurationIsDefault) return;

            BtnUpdateCanExecute = true;
            BtnUpdateContent = UpdateResources.Save;
            BtnCloseContent = UpdateResources.Close;

            BtnUpdateVisibility = Visibility.Visible;
            BtnUpdateCommand = RelayCommand.Set(e => ConfigSave_Execute());
            CloseCommand = RelayCommand.Set(e => ConfigurationsCloseCommand_Execute());
        }

        /// <summary>
        /// Restoration tab: the Update button is hidden and disabled, and the Close command is left
        /// as it was.
        /// </summary>
        private void RestorationIsDefault(StartViewModel obj)
        {
            if (!obj.BtnRestorationIsDefault) return;

            BtnUpdateCanExecute = false;
            BtnUpdateVisibility = Visibility.Hidden;
            BtnCloseContent = UpdateResources.Close;
        }

        /// <summary>
        /// Keeps the Update button's enabled state equal to AllowUpdate, but only while the update
        /// tab is the default one; on other tabs changes to AllowUpdate are ignored.
        /// </summary>
        private void AllowUpdate(StartViewModel obj)
        {
            if (!obj.BtnUpdateIsDefault) return;

            if (obj.AllowUpdate)
                BtnUpdateCanExecute = true;
            else
                BtnUpdateCanExecute = false;
        }

        private void CheckingDone(StartViewModel obj)
        {
            // On the configuration tab, Save is enabled only when neither worker is busy; a null
            // UpdatesViewModel or CheckingViewModel counts as idle.
            if (obj.BtnConfigurationIsDefault)
            {
                var val = (obj.UpdatesViewModel == null || !obj.UpdatesViewModel.Worker.IsBusy) &&
                          (obj.CheckingViewModel == null || !obj.CheckingViewModel.Worker.IsBusy);
                BtnUpdateCanExecute = val;
            }

            // In silent mode the current Update command is run as soon as it is enabled; which
            // action that is depends on which handler last set BtnUpdateCommand, for example
            // Update_Execute after an update-tab check.
            if (AppInfo.GetInstance().GetData<bool>("SilentMode") && BtnUpdateCanExecute)
                BtnUpdateCommand.Execute(null);
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Troca a ViewModel e View atual
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="viewType"></param>
        private void ChangeViewModel(ObservableObject viewModel, Type viewType)
        {
            // The template for the view model's type is registered before the page is switched,
            // and InitializeUI runs last because it branches on the new CurrentPageViewModel.
            DataTemplateManager.RegisterTemplate(viewModel.GetType(), viewType);
            CurrentPageViewModel = viewModel;
            InitializeUI();
        }

        /// <summary>
        /// Inicializa os dados referentes a tela que for aberta
        /// </summary>
        private void InitializeUI()
        {
            // The branches compare exact runtime types, so any other page type leaves every button
            // as it was.
            if (CurrentPageViewModel.GetType() == typeof(StartViewModel))
            {
                // BtnUpdateCanExecute is not touched here; it keeps whatever value it had before.
                BtnUpdateVisibility = Visibility.Hidden;
                BtnCloseContent = UpdateResources.Close;
                BtnUpdateContent = UpdateResources.Update;

                BtnUpdateCommand = RelayCommand.Set(r => Dummy_Execute());
                CloseCommand = RelayCommand.Set(e => CloseCommand_Execute());
            }
            else if (CurrentPageViewModel.GetType() == typeof(CompletedViewModel))
            {
                // Completed page: Update becomes an enabled Install button, and the Close text
                // offers to leave before installing.
                BtnUpdateContent = UpdateResources.Install;
                BtnUpdateVisibility = Visibility.Visible;
                BtnUpdateCanExecute = true;
                BtnCloseContent = UpdateResources.InstalBefore;

                BtnUpdateCommand = RelayCommand.Set(e => Install_Execute());
                CloseCommand = RelayCommand.Set(e => CloseCommand_Execute());
            }
            else if (CurrentPageViewModel.GetType() == typeof(RunningUpdateViewModel))
            {
                // While the update runs, Update is disabled and hidden, and the button texts are
                // left unchanged.
                BtnUpdateCanExecute = false;
                BtnUpdateVisibility = Visibility.Hidden;

                CloseCommand = RelayCommand.Set(e => CloseCommand_Execute());
            }
        }

        /// <summary>
        /// Evento de finalização de Update
        /// </summary>
        /// <param name="runningUpdateViewModel"></param>
        private void UpdateDonePropertyEvent(RunningUpdateViewModel runningUpdateViewModel)
        {
            // A cancelled update shows a warning and closes the main window, and it does not move
            // to the completed page.
            if (runningUpdateViewModel.Cancelled)
            {
                MessageWindow.Show(UpdateResources.UpdateCancelled, "SelroLin", eMessageType.Warning);
                System.Windows.Application.Current.MainWindow.Close();
                return;
            }

            // The backing field is assigned directly, so no change notification is raised for the
            // CompletedViewModel property itself; the page is still shown through
            // CurrentPageViewModel.
            _completedViewModel = new CompletedViewModel();
            ChangeViewModel(CompletedViewModel, typeof(CompletedView));

            // By this point InitializeUI has set BtnUpdateCommand to Install_Execute, so silent
            // mode installs without user input.
            if (AppInfo.GetInstance().GetData<bool>("SilentMode"))
                BtnUpdateCommand.Execute(null);
        }

        /// <summary>
        /// Builds the install order: executables come first in their original order, then all other
        /// components sorted by ComponentId. Example: [component id 5, executable, component id 2]
        /// gives [executable, component id 2, component id 5].
        /// </summary>
        private List<PublicationPackageItem> OrderByComponentType(List<UpdateViewModel> list)
        {
            var listOfComponents = list.Where<UpdateViewModel>(p => p.PublicationPackageItem.eComponentType != eComponentType.Executable)
                                       .OrderBy<UpdateViewModel, int>(p => p.PublicationPackageItem.ComponentId)
                                       .Select<UpdateViewModel, PublicationPackageItem>(p => p.PublicationPackageItem);

            List<PublicationPackageItem> executableEntities =
                list.Where<UpdateViewModel>(p => p.PublicationPackageItem.eComponentType == eComponentType.Executable)
                    .Select<UpdateViewModel, PublicationPackageItem>(p => p.PublicationPackageItem).ToList<PublicationPackageItem>();

            // Adding the sorted components after the executables is what puts executables ahead of
            // everything else.
            executableEntities.AddRange(listOfComponents);

            return executableEntities;
        }

        /// <summary>
        /// Logs the start time, prepares the updates view, then starts checking, with ForceUpdate
        /// choosing a forced check; UpdatesViewModel is used right after InitializeUpdatesView, so
        /// the two calls must stay in this order.
        /// </summary>
        public void ExecuteAutomaticCheck()
        {
            UpdateLogLocal.GetInstance().Register(UpdateResources.AutomaticUpdateStarted, DateTime.Now.ToLongTimeString());
            StartViewModel.InitializeUpdatesView();
            StartViewModel.UpdatesViewModel.StartChecking(AppInfo.GetInstance().GetData<bool>("ForceUpdate"));
        }

        #region Commands
        /// <summary>
        /// Close action for the configuration tab: unsaved configuration changes are reset before
        /// the close is logged and the window is closed.
        /// </summary>
        private void ConfigurationsCloseCommand_Execute()
        {
            StartViewModel.ResetConfigurations();
            UpdateLogLocal.GetInstance().Register(UpdateResources.AppClosedByUser, DateTime.Now.ToLongTimeString());
            System.Windows.Application.Current.MainWindow.Close();
        }

        private void CloseCommand_Execute()
        {
            UpdateLogLocal.GetInstance().Register(UpdateResources.AppClosedByUser, DateTime.Now.ToLongTimeString());
            System.Windows.Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// Placeholder command for pages where the Update button has nothing to do.
        /// </summary>
        private void Dummy_Execute()
        {
        }

        /// <summary>
        /// Disables the button first so the forced check cannot be clicked again while it starts.
        /// </summary>
        private void ForceCheck_Execute()
        {
            BtnUpdateCanExecute = false;
            StartViewModel.StartForceChecking();
        }

        /// <summary>
        /// When SaveConfigurations reports that no restart is needed, the configuration view is
        /// reset and nothing is shown; otherwise the user is told to restart the updater for the
        /// change to apply.
        /// </summary>
        private void ConfigSave_Execute()
        {
            bool restartUpdate;
            StartViewModel.SaveConfigurations(out restartUpdate);

            if (restartUpdate == false)
            {
                StartViewModel.ConfigurationsViewModel.ResetConfigurations();
                return;
            }

            MessageWindow.Show(UpdateResources.RestartUpdaterToApplyConfig, "SelroLin", eMessageType.Warning);
        }

        /// <summary>
        /// Comando para atualização dos componentes
        /// </summary>
        private void Update_Execute()
        {
            // Returns without doing anything when there is no start page, no updates view or no
            // selection.
            if (StartViewModel == null || StartViewModel.UpdatesViewModel == null ||
                StartViewModel.UpdatesViewModel.SelectedComponents == null) return;


            List<PublicationPackageItem> listOfComponents =
                OrderByComponentType(StartViewModel.UpdatesViewModel.SelectedComponents);

            // The ordered list is stored in AppInfo under SelectedComponents, which is where this
            // class passes it on; nothing is passed to RunningUpdateViewModel directly.
            AppInfo.GetInstance().AddData("SelectedComponents", listOfComponents);

            RunningUpdateViewModel = new RunningUpdateViewModel();

            // Done is observed so that UpdateDonePropertyEvent can move on to the completed page
            // or close the window when the running update finishes.
            _observerRunningUpdateViewModel = new PropertyObserver<RunningUpdateViewModel>(RunningUpdateViewModel)
                .RegisterHandler(e => e.Done, UpdateDonePropertyEvent);

            ChangeViewModel(RunningUpdateViewModel, typeof(RunningUpdateView));
        }

        private void Install_Execute()
        {
            // The product name is looked up by the configured serial number and passed to the
            // installer together with the stored LibraryId.
            string productName = DataProvider.GetInstance().GetProduct(AppInfo.GetInstance().UpdateConfig.SerialNumber).Name;
            InstallProgressWindow.InstallUpdate(AppInfo.GetInstance().GetData<string>("LibraryId"), productName);

            // Setting InstallUpdate makes any later NavigableViewModel constructor stop early, and
            // clearing IsAutomatic stops InitializeView and UpdateIsDefault from treating the run
            // as automatic.
            AppInfo.GetInstance().AddData("InstallUpdate", true);
            AppInfo.GetInstance().AddData("IsAutomatic", false);

            ShowWindow = false;
            // Both buttons are disabled so nothing can be started or closed from this window while
            // installation runs.
            BtnUpdateCanExecute = false;
            BtnCloseCanExecute = false;
            // The last-run time is recorded and the configuration is saved right after
            // installation starts.
            AppInfo.GetInstance().UpdateConfig.LastRun = DateTime.Now;
            AppInfo.GetInstance().UpdateConfig.SaveConfigurations();

            // Raised again so the view is told to hide the window even if ShowWindow was already
            // false.
            RaisePropertyChanged(() => ShowWindow);
        }
        #endregion
        #endregion
    }
}
