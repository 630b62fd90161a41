/*
 * Backs a status screen that lists installed components with their status and installation date,
 * and lets the user re-sort them by name, status or date. The constructor fills the texts and
 * visibilities from resources and the update configuration. It wires one OrderByCommand per sort
 * key to this instance, then immediately runs VerifyUpdatesStatus, which hands this view model,
 * the two stores, the configuration and the publications service to a VerifyUpdateStatusCommand.
 * Setting OrderBy rebuilds the sort label and re-sorts ComponentStatusList through
 * OrderComponents; both steps depend on the _orderBy field, so it is assigned first.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Commands;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Commom.Enums;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SelroLin.ViewModels
{
    /// <summary>
    /// Starts with the status message shown, the component list hidden and the sort key set to
    /// status; ComponentStatusList stays null until something assigns it, and sorting does nothing
    /// while it is null.
    /// </summary>
    public class StatusViewModel : ViewModelBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly UpdateConfig _updateConfig;
        private readonly IPublicationsService _publicationsServce;
        private string _title;
        private string _statusNotUpdate;
        private string _statusNotUpdateColor;
        private string _orderByText;
        private string _statusOrderByName;
        private string _statusOrderByStatus;
        private string _statusOrderByDate;
        private string _close;
        private Visibility _statusNotUpdateVisibility;
        private Visibility _componentListVisibility;
        /// <summary>
        /// The single sort key read by OrderComponents; the three sort commands differ only in the
        /// eOrderBy value they carry.
        /// </summary>
        private eOrderBy _orderBy;
        private List<ComponentStatus> _componentStatusList;

        public ICommand OrderComponentsCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand OrderByNameCommand { get; set; }
        public ICommand OrderByStatusCommand { get; set; }
        public ICommand OrderByInstallationDateCommand { get; set; }
        public string Title
        {
            get => _title;
            set
            {
                if (value != _title)
                {
                    _title = value;
                    RaisePropertyChanged(() => Title);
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
            get => _statusNotUpdateColor; set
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
            get => _orderByText;
            set
            {
                if (value != _orderByText)
                {
                    _orderByText = value;
                    RaisePropertyChanged(() => OrderByText);
                }
            }
        }
        public string StatusOrderByName
        {
            get => _statusOrderByName; set
            {
                if (value != _statusOrderByName)
                {
                    _statusOrderByName = value;
                    RaisePropertyChanged(() => StatusOrderByName);
                }
            }
        }
        public string StatusOrderByStatus
        {
            get => _statusOrderByStatus; set
            {
                if (value != _statusOrderByStatus)
                {
                    _statusOrderByStatus = value;
                    RaisePropertyChanged(() => StatusOrderByStatus);
                }
            }
        }
        public string StatusOrderByDate
        {
            get => _statusOrderByDate; set
            {
                if (value != _statusOrderByDate)
                {
                    _statusOrderByDate = value;
                    RaisePropertyChanged(() => StatusOrderByDate);
                }
            }
        }

        public string Close
        {
            get => _close; set
            {
                if (value != _close)
                {
                    _close = value;
                    RaisePropertyChanged(() => Close);
                }
            }
        }

        public Visibility StatusNotUpdateVisibility
        {
            get => _statusNotUpdateVisibility; set
            {
                if (!value.Equals(_statusNotUpdateVisibility))
                {
                    _statusNotUpdateVisibility = value;
                    RaisePropertyChanged(() => StatusNotUpdateVisibility);
                }
            }
        }
        public Visibility ComponentListVisibility
        {
            get => _componentListVisibility;
            set
            {
                if (!value.Equals(_componentListVisibility))
                {
                    _componentListVisibility = value;
                    RaisePropertyChanged(() => ComponentListVisibility);
                }
            }
        }

        public eOrderBy OrderBy
        {
            get => _orderBy; set
            {
                // Choosing the key already in effect returns here without re-sorting, so picking
                // the same key again does not re-order a list assigned after the last choice.
                if (!value.Equals(_orderBy))
                {
                    _orderBy = value;                    
                    // OrderComponents reads _orderBy rather than taking a parameter, so the field
                    // must already hold the new key before these calls.
                    OrderByText = BuildOrderByString(value);
                    OrderComponents();
                    // OrderBy is announced last, after OrderByText and ComponentStatusList have
                    // raised their own notifications.
                    RaisePropertyChanged(() => OrderBy);
                }
            }
        }
        public List<ComponentStatus> ComponentStatusList
        {
            get => _componentStatusList;
            set
            {
                // Reference comparison: OrderComponents always builds a new list with ToList, so
                // every re-sort raises a change even when the order is the same.
                if (value != _componentStatusList)
                {
                    _componentStatusList = value;
                    RaisePropertyChanged(() => ComponentStatusList);
                }
            }
        }

        public StatusViewModel
        (
            NavigationStore navigationStore,
            ModalNavigationStore modalNavigationStore,
            UpdateConfig updateConfig,
            IPublicationsService publicationsService
        )
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _updateConfig = updateConfig;
            _publicationsServce = publicationsService;

            // Backing fields are set directly, so no change notifications fire during
            // construction; _updateConfig.Product must be non-null here.
            _title = _updateConfig.Product.Name;
            _statusNotUpdate = UpdateResources.LoadingStatus;
            _statusNotUpdateColor = "#FF000000";
            _statusNotUpdateVisibility = Visibility.Visible;
            _componentListVisibility = Visibility.Hidden;
            _orderBy = eOrderBy.STATUS;

            _statusOrderByName = UpdateResources.Status_OrderByName;
            _statusOrderByStatus = UpdateResources.Status_OrderByStatus;
            _statusOrderByDate = UpdateResources.Status_OrderByDate;
            _close = UpdateResources.Close;
            CloseCommand = new CloseCommand();           
            // Each command gets this instance and one sort key; the keys are the three that
            // OrderComponents and BuildOrderByString handle.
            OrderByNameCommand = new OrderByCommand(this,eOrderBy.NAME);
            OrderByStatusCommand = new OrderByCommand(this, eOrderBy.STATUS);
            OrderByInstallationDateCommand = new OrderByCommand(this, eOrderBy.STATUSDATE);
            // _orderBy was set through its field, which skips the setter's BuildOrderByString
            // call, so the label for STATUS is built here explicitly.
            _orderByText = BuildOrderByString(eOrderBy.STATUS);
            // Runs last, so the command receives a view model whose texts, visibilities and
            // commands are already set.
            VerifyUpdatesStatus();
        }

        /// <summary>
        /// A new VerifyUpdateStatusCommand is built on every call and executed at once with a null
        /// parameter; no reference to it is kept afterwards.
        /// </summary>
        public void VerifyUpdatesStatus()
        {          
            var updatesStatusCommand = new VerifyUpdateStatusCommand
            (
                _navigationStore,
                _modalNavigationStore,
                _updateConfig,
                this,
                _publicationsServce
            );

            updatesStatusCommand.Execute(null);
        }
        public void OrderComponents()
        {
            // Nothing to sort until a list has been assigned.
            if (_componentStatusList == null) return;

            // Only one branch can match, since _orderBy holds a single key; each branch replaces
            // the list through the property so the view is notified.
            if (_orderBy.Equals(eOrderBy.STATUS)) 
            { 
                // Highest Status value first, ties broken by name ascending; for example (2,"b"),
                // (1,"a"), (2,"a") sorts to (2,"a"), (2,"b"), (1,"a").
                ComponentStatusList = _componentStatusList.OrderByDescending(c => c.Status).ThenBy(c=>c.ComponentName).ToList(); 
            }
            if (_orderBy.Equals(eOrderBy.NAME)) 
            { 
                ComponentStatusList = _componentStatusList.OrderBy(c => c.ComponentName).ToList(); 
            }
            if (_orderBy.Equals(eOrderBy.STATUSDATE)) 
            { 
                // Latest installation date first, then by name for components with the same date.
                ComponentStatusList = _componentStatusList.OrderByDescending(c => c.InstallationDate).ThenBy(c => c.ComponentName).ToList(); 
            }
        }

        private string BuildOrderByString(eOrderBy orderby)
        {
            // The label is the shared Status_OrderBy prefix followed by the key's own label, e.g.
            // Status_OrderBy + Status_OrderByName for NAME; any other key yields an empty string.
            switch (orderby)
            {
                case eOrderBy.STATUS:
                    return UpdateResources.Status_OrderBy + UpdateResources.Status_OrderByStatus;
                case eOrderBy.NAME:
                    return UpdateResources.Status_OrderBy + UpdateResources.Status_OrderByName;
                case eOrderBy.STATUSDATE:
                    return UpdateResources.Status_OrderBy + UpdateResources.Status_OrderByDate;
            }
            return "";
        }
    }
}
