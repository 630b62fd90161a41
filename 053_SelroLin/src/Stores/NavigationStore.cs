using SelroLin.ViewModels;
using System;

namespace SelroLin.Stores
{
    //
    // Summary:
    //     Responsible for controlling the current view that will be displayed.
    public class NavigationStore
    {
        /// <summary>
        /// Setting CurrentViewModel always raises CurrentViewModelChanged, even when the new value
        /// is the same instance as the old one.
        /// </summary>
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
        /// <summary>
        /// Becomes false only after Close or after a null assignment.
        /// </summary>
        public bool IsOpen => CurrentViewModel != null;

        //
        // Summary:
        //     Clears the current view.
        public void Close()
        {
            CurrentViewModel = null;
        }
    }
}
