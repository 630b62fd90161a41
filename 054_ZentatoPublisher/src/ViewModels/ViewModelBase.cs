using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zentato.Publisher.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The phase of the four-step progress bar that this screen is (0 to 3).</summary>
        public int ProgressPhaseBarPhase { get; protected set; }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
