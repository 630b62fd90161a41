/*
 * Holds the view model shown as a modal. Assigning it raises CurrentViewModelChanged, and so does
 * Close, which sets it to null. IsOpen reports whether one is set.
 */
using SelroLin.ViewModels;
using System;

namespace SelroLin.Stores
{
    public class ModalNavigationStore
    {
        private ViewModelBase _currentViewModel;
        public ViewModelBase CurrentViewModel
        {
            get { return _currentViewModel; }
            set
            {
                _currentViewModel = value;
                CurrentViewModelChanged?.Invoke();
            }
        }

        public bool IsOpen => CurrentViewModel != null;

        public event Action CurrentViewModelChanged;

        public void Close()
        {
            CurrentViewModel = null;
        }
    }
}
