/*
 * View model for a window that checks which of the current program's published components are
 * installed, outdated or new, and lists them in a chosen sort order. The constructor and
 * CheckUpdatesAvailable show a loading message, start a one-second dispatcher timer that animates
 * dots, and run a BackgroundWorker. The worker builds _componentsStatusList from publication and
 * installed-component data. The completion handler stops the timer and shows an error, a
 * cancellation, the sorted list or a "no recent updates" message. The sort commands set OrderBy,
 * which rebuilds the bound ComponentsStatus collection from the same unsorted list.
 */
using Zentato.Entities;
using SelroLin.Components.Extensions;
using SelroLin.ExceptionHandler;
using SelroLin.Components;
using SelroLin.Components.Enums;
using SelroLin.Infrastructure;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.Observers;
using SelroLin.Infrastructure.RelayCommands;
using SelroLin.Models;
using SelroLin.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SelroLin.ViewModels
{
    public class StatusViewModel : ObservableObject
    {
        #region Members
        /// <summary>
        /// Unsorted working list filled by the worker; ComponentsStatus is always a freshly sorted
        /// copy of it, so re-sorting never needs another check.
        /// </summary>
        private List<ComponentStatusModel> _componentsStatusList;
        private DispatcherTimer _dispatcherTimer;
        private int _totalFiles;
        /// <summary>
        /// Number of dots the next timer tick appends to the loading text; cycles 0 to 3.
        /// </summary>
        private int _countMessage;
        /// <summary>
        /// ARGB hex colour string bound to the status message foreground.
        /// </summary>
        private const string BLACKCOLOR = "#FF000000";
        private OrderByType _orderBy;
        #endregion

        #region Properties

        private string _title;
        private bool _done;
        private string _statusNotUpdate;
        private string _statusNotUpdateColor;
        private string _orderByText;
        private Visibility _statusNotUpdateVisibility;
        private Visibility _componentListVisibility;
        private BackgroundWorker _worker;
        private bool _hasUpdate;
        private ObservableCollection<ComponentStatusModel> _componentsStatus;
        private bool _quickCheck;
        private ResourceManager _resourceManger = new ResourceManager(typeof(UpdateResources));
        private ICommand _orderByNameCommand;
        private ICommand _orderByStatusCommand;
        private ICommand _orderByInstalationDateCommand;

        #endregion

        public enum OrderByType
        {
            Status,
            Name,
            InstalationDate
        }

        /// <summary>
        /// Sets the title straight into the field, so no change notification is raised for it here.
        /// Setting OrderBy fills OrderByText; its refresh does nothing yet because the list is
        /// still null.
        /// </summary>
        public StatusViewModel()
        {
            _worker = new BackgroundWorker();
            _worker.DoWork += Worker_DoWork;
            _worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            _worker.WorkerSupportsCancellation = true;

            LicenseProduct license = Infrastructure.App.DataProvider.GetInstance().GetProduct(Infrastructure.App.AppInfo.GetInstance().UpdateConfig.SerialNumber);
            _title = license.Name;
            StatusNotUpdate = UpdateResources.LoadingStatus;
            StatusNotUpdateColor = BLACKCOLOR;
            StatusNotUpdateVisibility = Visibility.Visible;
            ComponentListVisibility = Visibility.Hidden;
            OrderBy = OrderByType.Status;
            _worker.RunWorkerAsync();
            StartTimer();
        }

        /// <summary>
        /// Unlike the constructor, this goes through the Title property, so bound views see the new
        /// name.
        /// </summary>
        public void InitializeView()
        {
            LicenseProduct prod = Infrastructure.App.AppInfo.GetInstance().GetData<LicenseProduct>("Product");
            Title = prod.Name;
        }

        /// <summary>
        /// A second request while a check is running is ignored, since RunWorkerAsync on a busy
        /// worker would throw.
        /// </summary>
        public void CheckUpdatesAvailable()
        {
            if (_worker.IsBusy)
                return;

            StatusNotUpdate = UpdateResources.LoadingStatus;
            StatusNotUpdateColor = BLACKCOLOR;
            StatusNotUpdateVisibility = Visibility.Visible;
            ComponentListVisibility = Visibility.Hidden;
            // StartTimer makes a new timer each time; the previous one was stopped by the
            // completion handler.
            StartTimer();
            _worker.RunWorkerAsync();
        }

        #region Background Worker
        /// <summary>
        /// Runs on the worker thread. Each early return leaves _componentsStatusList as it was, so
        /// the completion handler shows "no recent updates" when it is still null or empty.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!PublicationsHelper.HasUpdateLists())
                return;

            var publications = PublicationsHelper.GetPublicationsPackages(false);
            if (publications == null || publications.Count == 0)
                return;

            int programPubId = PublicationsHelper.GetCurrentProgramPublicationId(publications);
            if (programPubId == 0)
                return;

            var programPublications = PublicationsHelper.GetPublicationsPackagesByProgramId(publications, programPubId);
            // A program with no publications of its own sets the ForceUpdate flag in the shared
            // app data and stops the loading animation.
            if (programPublications == null || programPublications.Count == 0)
            {
                Infrastructure.App.AppInfo.GetInstance().AddData("ForceUpdate", true);
                _dispatcherTimer.Stop();
                return;
            }
            Infrastructure.App.RealsceneAndRenderUpFix.Execute(programPublications);
            SetComponentsStatus(programPublications);
        }

        /// <summary>
        /// Checks run in a fixed order: error first, then cancellation, then a non-empty list, and
        /// the "no recent updates" message last as the fallback.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_dispatcherTimer != null)
                _dispatcherTimer.Stop();

            if (e.Error != null)
            {
                // The error text replaces the loading message and the list is hidden.
                StatusNotUpdate = ExceptionService.GetMessage(e.Error);
                StatusNotUpdateVisibility = Visibility.Visible;
                ComponentListVisibility = Visibility.Hidden;
                StatusNotUpdateColor = BLACKCOLOR;
                return;
            }

            if (e.Cancelled)
            {
                // Cancellation is also written to the local update log with the current time.
                UpdateLogLocal.GetInstance().Register(eUpdateActions.ComparingFiles, UpdateResources.UpdateCancelled, false, DateTime.Now.ToString());
                StatusNotUpdate = UpdateResources.UpdateCancelled;
                StatusNotUpdateVisibility = Visibility.Visible;
                ComponentListVisibility = Visibility.Hidden;
                StatusNotUpdateColor = BLACKCOLOR;
                return;
            }

            if (_componentsStatusList != null && _componentsStatusList.Count > 0)
            {
                // The list is sorted only here, after the worker has finished filling it.
                RefreshComponentsStatus();
                ComponentListVisibility = Visibility.Visible;
                return;
            }

            StatusNotUpdate = UpdateResources.ThereAreNoRecentUpdates;
            StatusNotUpdateColor = BLACKCOLOR;
            StatusNotUpdateVisibility = Visibility.Visible;
            ComponentListVisibility = Visibility.Hidden;
        }
        # endregion

        #region UI Start/Stop Timer

        /// <summary>
        /// The counter is reset so every new check starts its animation with no dots.
        /// </summary>
        private void StartTimer()
        {
            _dispatcherTimer = new DispatcherTimer();
            _dispatcherTimer.Interval = TimeSpan.FromSeconds(1D);
            _dispatcherTimer.Tick += dispatcherTimer_Tick;
            _dispatcherTimer.Start();
            _countMessage = 0;
        }

        /// <summary>
        /// Rebuilds the text from scratch each second: with the counter at 0, 1, 2 and 3 the ticks
        /// show the loading text with 0, 1, 2 and 3 dots, then the counter wraps to 0.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            StatusNotUpdate = UpdateResources.LoadingStatus;
            for (int i = 0; i < _countMessage; i++)
            {
                StatusNotUpdate += ".";
            }
            _countMessage++;
            if (_countMessage >= 4)
                _countMessage = 0;
        }

        #endregion

        #region Components Status

        /// <summary>
        /// A new list is created on every call, so results of an earlier check are dropped. The
        /// status message is cleared and hidden before matching begins.
        /// </summary>
        private void SetComponentsStatus(List<PublicationPackageItem> publications)
        {
            _componentsStatusList = new List<ComponentStatusModel>();
            ComponentListVisibility = Visibility.Visible;
            StatusNotUpdate = String.Empty;
            StatusNotUpdateVisibility = System.Windows.Visibility.Hidden;

            var controls = UpdateHelper.GetComponentsControl();
            // When the installed-component data is missing, ForceUpdate is set and the list stays
            // empty, so the completion handler shows "no recent updates".
            if (controls == null)
            {
                Infrastructure.App.AppInfo.GetInstance().AddData("ForceUpdate", true);
                return;
            }

            // Only publications flagged as visible become rows.
            var visiblePublications = publications.Where(p => p.IsVisibleOnUI == true);

            foreach (var item in visiblePublications)
            {
                // A publication with no installed control keeps status New, an empty version and
                // no date.
                var publication = controls.Where(c => c.ComponentId == item.ComponentId).FirstOrDefault();
                string version = String.Empty;
                DateTime? instalationDate = null;
                eUpdateStatus status = eUpdateStatus.New;
                if (publication != null)
                {
                    // Equal versions mark the component Updated; any difference marks it Outdated
                    // and sets HasUpdate, which nothing in this class clears again.
                    if (publication.Version.CompareVersion(item.PublicationVersion) == 0)
                        status = eUpdateStatus.Updated;
                    else
                    {
                        _hasUpdate = true;
                        status = eUpdateStatus.Outdated;
                    }
                    version = publication.Version;
                    if (publication.Date.HasValue)
                        instalationDate = publication.Date.Value;
                }
                // The row shows the installed version, not the published one.
                var component = new ComponentStatusModel(item.ComponentName, version, instalationDate);
                component.SetStatus(status);
                _componentsStatusList.Add(component);
            }
        }

        /// <summary>
        /// Each call makes a new collection, so the ComponentsStatus setter always sees a different
        /// reference and notifies the view.
        /// </summary>
        private void RefreshComponentsStatus()
        {
            if (_componentsStatusList == null)
                return;

            // Status order is descending by the enum's numeric value, with names breaking ties.
            // For date order, a null date sorts below any date, so components without one end up
            // last.
            if (_orderBy == OrderByType.Status)
                ComponentsStatus = new ObservableCollection<ComponentStatusModel>(_componentsStatusList.OrderByDescending(c => c.Status).ThenBy(c => c.ComponentName));
            else if (_orderBy == OrderByType.Name)
                ComponentsStatus = new ObservableCollection<ComponentStatusModel>(_componentsStatusList.OrderBy(c => c.ComponentName));
            else if (_orderBy == OrderByType.InstalationDate)
                ComponentsStatus = new ObservableCollection<ComponentStatusModel>(_componentsStatusList.OrderByDescending(c => c.InstalationDate).ThenBy(c => c.ComponentName));

        }

        #endregion

        #region Relay Commands
        /// <summary>
        /// Each command is created on first read and cached, so bindings keep getting the same
        /// instance.
        /// </summary>
        public ICommand OrderByNameCommand
        {
            get
            {
                if (_orderByNameCommand == null)
                    _orderByNameCommand = RelayCommand.Set(r => OrderByNameCommand_Execute());
                return _orderByNameCommand;
            }
        }

        public ICommand OrderByStatusCommand
        {
            get
            {
                if (_orderByStatusCommand == null)
                    _orderByStatusCommand = RelayCommand.Set(r => OrderByStatusCommand_Execute());
                return _orderByStatusCommand;
            }
        }

        public ICommand OrderByInstalationDateCommand
        {
            get
            {
                if (_orderByInstalationDateCommand == null)
                    _orderByInstalationDateCommand = RelayCommand.Set(r => OrderByInstalationDateCommand_Execute());
                return _orderByInstalationDateCommand;
            }
        }
        #endregion

        #region Relay Commands Execute
        /// <summary>
        /// Sorting works through the OrderBy setter, which also updates the caption and re-sorts.
        /// </summary>
        private void OrderByNameCommand_Execute()
        {
            this.OrderBy = OrderByType.Name;
        }

        private void OrderByStatusCommand_Execute()
        {
            this.OrderBy = OrderByType.Status;
        }

        private void OrderByInstalationDateCommand_Execute()
        {
            this.OrderBy = OrderByType.InstalationDate;
        }
        #endregion

        #region Functions
        /// <summary>
        /// Joins the shared "order by" prefix with the label for the chosen order; an undefined
        /// value gives an empty caption.
        /// </summary>
        string BuildOrderByString(OrderByType orderBy)
        {
            switch (orderBy)
            {
                case OrderByType.Status:
                    return UpdateResources.Status_OrderBy + UpdateResources.Status_OrderByStatus;
                case OrderByType.Name:
                    return UpdateResources.Status_OrderBy + UpdateResources.Status_OrderByName;
                case OrderByType.InstalationDate:
                    return UpdateResources.Status_OrderBy + UpdateResources.Status_OrderByDate;
                default:
                    return ""; ;
            }
        }
        #endregion

        #region Public Resources
        #region Getters and Setters
        public OrderByType OrderBy
        {
            get { return _orderBy; }
            // Has no equality check, so choosing the order already in use still re-sorts and
            // raises a change notification.
            set
            {
                _orderBy = value;
                OrderByText = BuildOrderByString(value);
                RefreshComponentsStatus();
                RaisePropertyChanged(() => OrderBy);
            }
        }
        public string Title
        {
            get { return _title; }
            set
            {
                // The string setters here notify only when the value actually changes.
                if (value != _title)
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        public bool Done
        {
            get { return _done; }
            set
            {
                if (value != _done)
                {
                    _done = value;
                    RaisePropertyChanged(() => Done);
                }
            }
        }

        public string StatusNotUpdate
        {
            get { return _statusNotUpdate; }
            set
            {
                if (value != _statusNotUpdate)
                {
                    _statusNotUpdate = value;
                    RaisePropertyChanged(() => StatusNotUpdate);
                }
            }
        }

        public string StatusNotUpdateColor
        {
            get { return _statusNotUpdateColor; }
            set
            {
                if (value != _statusNotUpdateColor)
                {
                    _statusNotUpdateColor = value;
                    RaisePropertyChanged(() => StatusNotUpdateColor);
                }
            }
        }

        public string OrderByText
        {
            get { return _orderByText; }
            set
            {
                if (value != _orderByText)
                {
                    _orderByText = value;
                    RaisePropertyChanged(() => OrderByText);
                }
            }
        }

        public Visibility StatusNotUpdateVisibility
        {
            get { return _statusNotUpdateVisibility; }
            set
            {
                if (value != _statusNotUpdateVisibility)
                {
                    _statusNotUpdateVisibility = value;
                    RaisePropertyChanged(() => StatusNotUpdateVisibility);
                }
            }
        }

        public Visibility ComponentListVisibility
        {
            get { return _componentListVisibility; }
            set
            {
                if (value != _componentListVisibility)
                {
                    _componentListVisibility = value;
                    RaisePropertyChanged(() => ComponentListVisibility);
                }
            }
        }

        public BackgroundWorker Worker
        {
            get { return _worker; }
        }

        /// <summary>
        /// Read-only; becomes true once a check finds an outdated component.
        /// </summary>
        public bool HasUpdate
        {
            get { return _hasUpdate; }
        }

        public ObservableCollection<ComponentStatusModel> ComponentsStatus
        {
            get { return _componentsStatus; }
            set
            {
                if (value != _componentsStatus)
                {
                    _componentsStatus = value;
                    RaisePropertyChanged(() => ComponentsStatus);
                }
            }
        }

        /// <summary>
        /// A plain property that raises no change notification.
        /// </summary>
        public bool QuickCheck
        {
            get { return _quickCheck; }
            set { _quickCheck = value; }
        }
        #endregion

        /// <summary>
        /// The sort option labels are exposed as properties so the view can bind to them.
        /// </summary>
        public string Status_OrderByName => UpdateResources.Status_OrderByName;

        public string Status_OrderByStatus => UpdateResources.Status_OrderByStatus;

        public string Status_OrderByDate => UpdateResources.Status_OrderByDate;

        #endregion

    }
}
