/*
 * The view model behind a start screen that shows one of four pages (status, updates,
 * configurations, restoration) through CurrentPageViewModel and marks the matching navigation
 * button as default. The updates page is built in the constructor, and the other page view models
 * are built on first use. Every page switch goes through ChangeViewModel, which registers a view
 * for the view model's type and then lets InitializeUI set the button flags from the page's type.
 * A PropertyObserver on the updates view model calls DoneUpdate and SelectedComponents, which
 * derive CheckingDone, OnlyUpdate and AllowUpdate for the bindings.
 */
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.Managers;
using SelroLin.Infrastructure.Observers;
using SelroLin.Infrastructure.RelayCommands;
using SelroLin.Resources;
using SelroLin.Views.UserControlViews;
using System;
using System.Linq;
using System.Windows.Input;
using static SelroLin.Infrastructure.RelayCommands.RelayCommand;

namespace SelroLin.ViewModels
{
    public class StartViewModel : ObservableObject
    {
        public StartViewModel()
        {
            _btnStatusContent = UpdateResources.Status;
            _btnConfigurationContent = UpdateResources.Configurations;
            _btnUpdateContent = UpdateResources.Updates;

            _btnRestorationContent = UpdateResources.Restoration;

            // The updates view model and its observer must exist before the switch, so the start
            // page is the updates page with its change handlers already attached.
            InitializeUpdatesView();
            ChangeViewModel(UpdatesViewModel, typeof(UpdatesView));              
        }        

        #region Fields

        /// <summary>
        /// Created only in InitializeUpdatesView; it is the link that routes changes on the updates
        /// view model to DoneUpdate and SelectedComponents.
        /// </summary>
        private PropertyObserver<UpdatesViewModel> _observerComponentsViewModel;
        private PropertyObserver<StatusViewModel> _observerCheckingViewModel;

        private string _btnStatusContent;
        /// <summary>
        /// The IsDefault flags are written by InitializeUI; each Execute method also reads its own
        /// flag to ignore clicks on the page already shown.
        /// </summary>
        private Boolean _btnStatusIsDefault;

        private string _btnUpdateContent;
        private Boolean _btnUpdateIsDefault;

        private string _btnConfigurationContent;
        private string _btnRestorationContent;
        private Boolean _btnConfigurationIsDefault;

        private Boolean _btnRestorationIsDefault;

        #endregion

        #region Button Content

        /// <summary>
        /// Like every property setter in this class, it raises PropertyChanged only when the new
        /// value differs from the stored one, so assigning the same value twice notifies once.
        /// </summary>
        public string BtnStatusContent
        {
            get => _btnStatusContent;
            set
            {
                if (value != _btnStatusContent)
                {
                    _btnStatusContent = value;
                    RaisePropertyChanged(() => BtnStatusContent);
                }
            }
        }                
        public Boolean BtnStatusIsDefault
        {
            get => _btnStatusIsDefault;
            set
            {
                if (value != _btnStatusIsDefault)
                {
                    _btnStatusIsDefault = value;
                    RaisePropertyChanged(() => BtnStatusIsDefault);
                }
            }
        }        
        public string BtnUpdateContent
        {
            get => _btnUpdateContent;
            set
            {
                if (value != _btnUpdateContent)
                {
                    _btnUpdateContent = value;
                    RaisePropertyChanged(() => BtnUpdateContent);
                }
            }
        }        
        public Boolean BtnUpdateIsDefault
        {
            get => _btnUpdateIsDefault;
            set
            {
                if (value != _btnUpdateIsDefault)
                {
                    _btnUpdateIsDefault = value;
                    RaisePropertyChanged(() => BtnUpdateIsDefault);
                }
            }
        }        
        public string BtnConfigurationContent
        {
            get => _btnConfigurationContent;
            set
            {
                if (value != _btnConfigurationContent)
                {
                    _btnConfigurationContent = value;
                    RaisePropertyChanged(() => BtnConfigurationContent);
                }
            }
        }
        public string BtnRestorationContent
        {
            get => _btnRestorationContent;
            set
            {
                if (value != _btnRestorationContent)
                {
                    _btnRestorationContent = value;
                    RaisePropertyChanged(() => BtnRestorationContent);
                }
            }
        }
        public Boolean BtnConfigurationIsDefault
        {
            get => _btnConfigurationIsDefault;
            set
            {
                if (value != _btnConfigurationIsDefault)
                {
                    _btnConfigurationIsDefault = value;
                    RaisePropertyChanged(() => BtnConfigurationIsDefault);
                }
            }
        }

        public Boolean BtnRestorationIsDefault
        {
            get => _btnRestorationIsDefault;
            set
            {
                if (value != _btnRestorationIsDefault)
                {
                    _btnRestorationIsDefault = value;
                    RaisePropertyChanged(() => BtnRestorationIsDefault);
                }
            }
        }

        #endregion

        #region Page Views Properties                    

        private ObservableObject _currentPageViewModel;
        /// <summary>
        /// The page shown to the user. Assigning it directly skips ChangeViewModel, so no view is
        /// registered and the button flags keep their old values.
        /// </summary>
        public ObservableObject CurrentPageViewModel
        {
            get => _currentPageViewModel;
            set
            {
                if (value != _currentPageViewModel)
                {
                    _currentPageViewModel = value;

                    RaisePropertyChanged(() => CurrentPageViewModel);
                }
            }
        }

        private StatusViewModel _checkingViewModel;
        /// <summary>
        /// Holds the status page view model, created on demand by Status_Execute or
        /// InitializeStatusView.
        /// </summary>
        public StatusViewModel CheckingViewModel
        {
            get => _checkingViewModel;
            set
            {
                if (value != _checkingViewModel)
                {
                    _checkingViewModel = value;
                    RaisePropertyChanged(() => CheckingViewModel);
                }
            }
        }

        private UpdatesViewModel _updatesViewModel;
        public UpdatesViewModel UpdatesViewModel
        {
            get => _updatesViewModel;
            set
            {
                if (value != _updatesViewModel)
                {
                    _updatesViewModel = value;
                    RaisePropertyChanged(() => UpdatesViewModel);
                }
            }
        }               

        private ConfigurationsViewModel _configurationsViewModel;
        public ConfigurationsViewModel ConfigurationsViewModel
        {
            get => _configurationsViewModel;
            set
            {
                if (value != _configurationsViewModel)
                {
                    _configurationsViewModel = value;
                    RaisePropertyChanged(() => ConfigurationsViewModel);
                }
            }
        }

        private RestorationViewModel _restorationViewModel;

        public RestorationViewModel RestorationViewModel
        {
            get => _restorationViewModel;
            set 
            {
                if (value != _restorationViewModel)
                {
                    _restorationViewModel = value;
                    RaisePropertyChanged(() => RestorationViewModel);
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Idempotent: it does nothing once UpdatesViewModel is set. Handlers are attached only to
        /// an instance this method creates, so an instance assigned through the property setter
        /// gets no observer. Both Done and ForceUpdateValue changes go to DoneUpdate.
        /// </summary>
        public void InitializeUpdatesView()
        {
            if (UpdatesViewModel == null)
            {
                UpdatesViewModel = new UpdatesViewModel();

                _observerComponentsViewModel = new PropertyObserver<UpdatesViewModel>(UpdatesViewModel)
                    .RegisterHandler(r => r.Done, DoneUpdate)
                    .RegisterHandler(r => r.ForceUpdateValue, DoneUpdate)                     
                    .RegisterHandler(s => s.SelectedComponents, SelectedComponents);                
            }            
        }

        /// <summary>
        /// Creates the status view model if missing without changing the shown page.
        /// </summary>
        public void InitializeStatusView()
        {
            if (CheckingViewModel == null)
            {
                CheckingViewModel = new StatusViewModel();
            }
        }

        /// <summary>
        /// Runs a forced check on the updates view model. CheckingDone is cleared first so bindings
        /// see the check as running. The result comes back through DoneUpdate when Done or
        /// ForceUpdateValue changes.
        /// </summary>
        public void StartForceChecking()
        {
            InitializeUpdatesView();

            CheckingDone = false;

            UpdatesViewModel.StartChecking(forceChecking: true);
        }

        /// <summary>
        /// Requires that ConfigurationsViewModel was already created, which happens when the
        /// configurations page is first opened. After the reset it returns to the updates page; if
        /// that page is already current, ChangeViewModel leaves everything as is.
        /// </summary>
        public void ResetConfigurations()
        {
            ConfigurationsViewModel.ResetConfigurations();
            InitializeUpdatesView();
            ChangeViewModel(UpdatesViewModel, typeof(UpdatesView));     
        }

        /// <summary>
        /// Passes the save result straight through and has the same precondition as
        /// ResetConfigurations: ConfigurationsViewModel must not be null.
        /// </summary>
        public void SaveConfigurations(out bool done)
        {
            ConfigurationsViewModel.SaveConfigurations(out done);
        }

        /// <summary>
        /// Switching to the instance already shown returns early, so no view is registered again
        /// and the flags are not recomputed. Otherwise viewModel must not be null, because its type
        /// is read for the registration.
        /// </summary>
        private void ChangeViewModel(ObservableObject viewModel, Type viewType)
        {
            if (CurrentPageViewModel == viewModel)
            {
                return;
            }

            // Maps the view model's runtime type to the view type before the page is assigned, so
            // the view to render is already known when the change notification goes out.
            DataTemplateManager.RegisterTemplate(viewModel.GetType(), viewType);
            CurrentPageViewModel = viewModel;

            InitializeUI();
        }

        /// <summary>
        /// Chooses the flags by the page's exact runtime type. For example, showing a
        /// ConfigurationsViewModel sets BtnConfigurationIsDefault to true and the other three to
        /// false. A type outside these four branches leaves all flags unchanged.
        /// </summary>
        private void InitializeUI()
        {
            Type _currentPageViewModelType = this.CurrentPageViewModel.GetType();

            if (_currentPageViewModelType == typeof(StatusViewModel))
            {
                BtnStatusIsDefault = true;
                BtnConfigurationIsDefault = false;
                BtnUpdateIsDefault = false;
                BtnRestorationIsDefault = false;
            }
            else if (_currentPageViewModelType == typeof(UpdatesViewModel))
            {
                BtnStatusIsDefault = false;
                BtnConfigurationIsDefault = false;
                BtnUpdateIsDefault = true;
                BtnRestorationIsDefault = false;
            }           
            else if (_currentPageViewModelType == typeof(ConfigurationsViewModel))
            {
                BtnStatusIsDefault = false;
                BtnConfigurationIsDefault = true;
                BtnUpdateIsDefault = false;
                BtnRestorationIsDefault = false;
            }
            else if (_currentPageViewModelType == typeof(RestorationViewModel))
            {
                BtnStatusIsDefault = false;
                BtnConfigurationIsDefault = false;
                BtnUpdateIsDefault = false;
                BtnRestorationIsDefault = true;
            }
        }

        /// <summary>
        /// Cleared by StartForceChecking and recomputed by DoneUpdate when the updates view model
        /// reports Done.
        /// </summary>
        private Boolean _checkingDone = false;
        public Boolean CheckingDone
        {
            get => _checkingDone;
            set
            {
                if (value != _checkingDone)
                {
                    _checkingDone = value;
                    RaisePropertyChanged(() => CheckingDone);
                }
            }
        }

        private Boolean _onlyUpdate = false;
        public Boolean OnlyUpdate
        {
            get => _onlyUpdate;
            set
            {
                if (value != _onlyUpdate)
                {
                    _onlyUpdate = value;
                    RaisePropertyChanged(() => OnlyUpdate);
                }
            }
        }

        /// <summary>
        /// Runs when Done or ForceUpdateValue changes. For example, with Done true, HasUpdate true
        /// and ForceUpdateValue false, OnlyUpdate and CheckingDone both become true. With Done
        /// true, HasUpdate false and ForceUpdateValue true, only CheckingDone is true. With Done
        /// true and both others false, CheckingDone is false.
        /// </summary>
        private void DoneUpdate(UpdatesViewModel obj)
        {
            // Reset on every call, so OnlyUpdate stays true only in the has-update, not-forced
            // case.
            OnlyUpdate = false;

            if (obj.Done)
            {
                // When Done is false, CheckingDone keeps its previous value and only the reset of
                // OnlyUpdate applies.
                if (obj.HasUpdate && !obj.ForceUpdateValue)
                {
                    OnlyUpdate = obj.HasUpdate;
                    _checkingDone = true;
                }
                else
                {
                    _checkingDone = obj.ForceUpdateValue;
                }

                // The backing field is written directly, bypassing the setter's check, so the
                // change notification is raised here explicitly, even when the value did not
                // change.
                RaisePropertyChanged(() => CheckingDone);
            }
            // Notifies bindings to read BtnUpdateIsDefault again, although its value is not
            // changed here.
            RaisePropertyChanged(() => BtnUpdateIsDefault); 
        }

        private Boolean _allowUpdate = false;
        public Boolean AllowUpdate
        {
            get => _allowUpdate;
            set
            {
                if (value != _allowUpdate)
                {
                    _allowUpdate = value;
                    RaisePropertyChanged(() => AllowUpdate);
                }
            }
        }

        /// <summary>
        /// AllowUpdate is true only when the selection is non-null, non-empty and holds at least
        /// one item with IsVisibleOnUI set. For example, two selected items that are both hidden
        /// give false.
        /// </summary>
        private void SelectedComponents(UpdatesViewModel obj)
        {
            if (obj.SelectedComponents == null || obj.SelectedComponents.Count == 0 || !obj.SelectedComponents.Any(i => i.IsVisibleOnUI))
            {
                AllowUpdate = false;
            }
            else
            {
                AllowUpdate = true;
            }

            // Raised again after the setter so bindings refresh even when AllowUpdate kept its
            // value.
            RaisePropertyChanged(() => AllowUpdate);          
        }

        #endregion

        #region Buttons Command

        private ICommand _btnStatusCommand;
        /// <summary>
        /// Built on first read with the statically imported Set, from an execute action and a
        /// CanExecute check. The setter keeps only values whose exact runtime type is RelayCommand
        /// and silently ignores others, including subclasses. A null value fails on GetType.
        /// </summary>
        public ICommand BtnStatusCommand
        {
            get
            {
                if (_btnStatusCommand == null)
                {
                    _btnStatusCommand = Set(r => Status_Execute(), Status_CanExecute);
                }

                return _btnStatusCommand;
            }
            set
            {
                if (value.GetType() == typeof(RelayCommand))
                {
                    _btnStatusCommand = value;
                    RaisePropertyChanged(() => BtnStatusCommand);
                }
            }
        }

        private ICommand _btnUpdateCommand;
        /// <summary>
        /// Same lazy creation and setter rule as BtnStatusCommand, bound to the updates page
        /// handlers.
        /// </summary>
        public ICommand BtnUpdateCommand
        {
            get
            {
                if (_btnUpdateCommand == null)
                {
                    _btnUpdateCommand = Set(r => Update_Execute(), Update_CanExecute);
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

        private ICommand _configurationsCommand;
        /// <summary>
        /// Same lazy creation and setter rule as BtnStatusCommand, bound to the configurations page
        /// handlers.
        /// </summary>
        public ICommand ConfigurationsCommand
        {
            get
            {
                if (_configurationsCommand == null)
                {
                    _configurationsCommand = Set(r => Configurations_Execute(), Configurations_CanExecute);
                }

                return _configurationsCommand;
            }
            set
            {
                if (value.GetType() == typeof(RelayCommand))
                {
                    _configurationsCommand = value;
                    RaisePropertyChanged(() => ConfigurationsCommand);
                }
            }
        }

        private void Status_Execute()
        {
            // Clicking the button of the page already shown does nothing.
            if (BtnStatusIsDefault) return;

            if (CheckingViewModel == null)
            {
                CheckingViewModel = new StatusViewModel();
            }

            ChangeViewModel(CheckingViewModel, typeof(StatusView));
        }

        /// <summary>
        /// Always true, so the status button is never disabled by the command.
        /// </summary>
        private Boolean Status_CanExecute()
        {
            return true;
        }
        private void Update_Execute()
        {
            // Creates the updates view model with its observer if needed, so the page is never
            // shown without its handlers.
            if (BtnUpdateIsDefault) return;

            InitializeUpdatesView();
            ChangeViewModel(UpdatesViewModel, typeof(UpdatesView));
        }        

        private Boolean Update_CanExecute()
        {
            return true;
        }

        private void Configurations_Execute()
        {
            if (BtnConfigurationIsDefault) return;

            if (ConfigurationsViewModel == null)
            {
                // Assigns the backing field, so no PropertyChanged is raised for
                // ConfigurationsViewModel. ChangeViewModel then reads the new instance through the
                // getter.
                _configurationsViewModel = new ConfigurationsViewModel();
            }

            ChangeViewModel(ConfigurationsViewModel, typeof(ConfigurationsView));
        }

        private Boolean Configurations_CanExecute()
        {
            return true;
        }

        private ICommand _btnRestorationCommand;
        /// <summary>
        /// Same lazy creation and setter rule as BtnStatusCommand, bound to the restoration page
        /// handlers.
        /// </summary>
        public ICommand BtnRestorationCommand
        {
            get
            {
                if (_btnRestorationCommand == null)
                {
                    _btnRestorationCommand = Set(r => Restoration_Execute(), Restoration_CanExecute);
                }

                return _btnRestorationCommand;
            }
            set
            {
                if (value.GetType() == typeof(RelayCommand))
                {
                    _btnRestorationCommand = value;
                    RaisePropertyChanged(() => BtnRestorationCommand);
                }
            }
        }

        private bool Restoration_CanExecute()
        {
            return true;
        }

        private void Restoration_Execute()
        {
            // As with the other pages, a click while restoration is shown returns at once.
            // Otherwise the view model is created on first use and then shown.
            if (BtnRestorationIsDefault) return;

            if (RestorationViewModel == null)
            {
                RestorationViewModel = new RestorationViewModel();
            }

            ChangeViewModel(RestorationViewModel, typeof(RestorationView));
        }

        #endregion
    }
}
