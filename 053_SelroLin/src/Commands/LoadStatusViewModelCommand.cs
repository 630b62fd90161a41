/*
 * Shows the status screen and marks its button as default in the main window. The status view
 * model is created lazily on first use and kept, so later executions return the same instance with
 * whatever state it had.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Stores;
using SelroLin.ViewModels;

namespace SelroLin.Commands
{
    public class LoadStatusViewModelCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly MainWindowViewModel _mainWindowViewModel;
        private readonly UpdateConfig _updateConfig;
        private readonly IPublicationsService _publicationsService;
        private StatusViewModel _statusViewModel;

        public LoadStatusViewModelCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, MainWindowViewModel mainWindowViewModel, UpdateConfig updateConfig, IPublicationsService publicationsService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _mainWindowViewModel = mainWindowViewModel;
            _updateConfig = updateConfig;
            _publicationsService = publicationsService;
        }

        /// <summary>
        /// Built on first read and then reused, so the sort order and other view state persist
        /// between visits to the status screen.
        /// </summary>
        private StatusViewModel StatusViewModel
        {
            get
            {
                if (_statusViewModel == null)
                {
                    _statusViewModel = new StatusViewModel(_navigationStore, _modalNavigationStore, _updateConfig, _publicationsService);
                }

                return _statusViewModel;
            }
        }

        public override void Execute(object parameter)
        {
            // The flags are flipped so that only Status is default while this view is shown.
            _mainWindowViewModel.BtnUpdateIsDefault = false;
            _mainWindowViewModel.BtnStatusIsDefault = true;
            _navigationStore.CurrentViewModel = StatusViewModel;
        }
    }
}
