using System;
using Zentato.Publisher.ViewModels;

namespace Zentato.Publisher.Stores
{
    /// <summary>The view model shown in the main window; each assignment raises CurrentViewModelChanged.</summary>
    public class NavigationStore
    {
        private ViewModelBase _currentViewModel;

        public event Action CurrentViewModelChanged;

        public ViewModelBase CurrentViewModel
        {
            get => _currentViewModel;
            set
            {
                _currentViewModel = value;
                CurrentViewModelChanged?.Invoke();
            }
        }

        public bool IsOpen => CurrentViewModel != null;

        public void Close()
        {
            CurrentViewModel = null;
        }
    }
}
