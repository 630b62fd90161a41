using System;
using Zentato.Publisher.ViewModels;

namespace Zentato.Publisher.Stores
{
    /// <summary>The view model shown in the modal; each assignment raises CurrentViewModelChanged.</summary>
    public class ModalNavigationStore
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
