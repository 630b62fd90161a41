using System.Collections.ObjectModel;
using Zentato.Publisher.Command;

namespace Zentato.Publisher.ViewModels
{
    /// <summary>The four phases (component, source folder, save copy, publication): the screen's one active.</summary>
    public class ProgressPhaseBarViewModel : ViewModelBase
    {
        private ObservableCollection<string> _phasesSpot1;
        private ObservableCollection<string> _phasesSpot2;

        public string ActiveSpot1 => "#FF1E88E5";
        public string ActiveSpot2 => "#FF1E88E5";
        public string DesactiveSpot1 => "#FFBDBDBD";
        public string DesactiveSpot2 => "#FFE0E0E0";

        public ObservableCollection<string> PhasesSpot1 { get => _phasesSpot1; set { _phasesSpot1 = value; OnPropertyChanged(); } }

        public ObservableCollection<string> PhasesSpot2 { get => _phasesSpot2; set { _phasesSpot2 = value; OnPropertyChanged(); } }

        public ProgressPhaseBarViewModel(ViewModelBase viewModel)
        {
            new ProgressPhaseBarNextPhaseCommand(this, viewModel).Execute(null);
        }
    }
}
