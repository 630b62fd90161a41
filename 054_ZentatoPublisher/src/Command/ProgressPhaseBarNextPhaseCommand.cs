/*
 * Marks which step of the progress phase bar is current. Both phase lists are rebuilt with four
 * inactive entries, then the entry at the view model's ProgressPhaseBarPhase index is set to the
 * active value in each list.
 */
using Zentato.Publisher.ViewModels;
using System.Collections.ObjectModel;

namespace Zentato.Publisher.Command
{
    internal class ProgressPhaseBarNextPhaseCommand : CommandBase
    {
        private readonly ProgressPhaseBarViewModel _progressPhaseBarViewModel;
        private readonly ViewModelBase _viewModel;

        public ProgressPhaseBarNextPhaseCommand(ProgressPhaseBarViewModel progressPhaseBarViewModel, ViewModelBase viewModel)
        {
            _progressPhaseBarViewModel = progressPhaseBarViewModel;
            _viewModel = viewModel;
        }

        public override void Execute(object parameter)
        {
            // New collections replace the old ones, so the previously active spot is reset without
            // tracking which one it was.
            _progressPhaseBarViewModel.PhasesSpot1 = new ObservableCollection<string>() { _progressPhaseBarViewModel.DesactiveSpot1, _progressPhaseBarViewModel.DesactiveSpot1, _progressPhaseBarViewModel.DesactiveSpot1, _progressPhaseBarViewModel.DesactiveSpot1 };
            _progressPhaseBarViewModel.PhasesSpot2 = new ObservableCollection<string>() { _progressPhaseBarViewModel.DesactiveSpot2, _progressPhaseBarViewModel.DesactiveSpot2, _progressPhaseBarViewModel.DesactiveSpot2, _progressPhaseBarViewModel.DesactiveSpot2 };

            // The phase must be 0 to 3; phase 2, for example, gives inactive, inactive, active,
            // inactive. A value outside that range throws ArgumentOutOfRangeException.
            _progressPhaseBarViewModel.PhasesSpot1[_viewModel.ProgressPhaseBarPhase] = _progressPhaseBarViewModel.ActiveSpot1;
            _progressPhaseBarViewModel.PhasesSpot2[_viewModel.ProgressPhaseBarPhase] = _progressPhaseBarViewModel.ActiveSpot2;
        }
    }
}
