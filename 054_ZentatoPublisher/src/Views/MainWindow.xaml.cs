using System.Windows;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.Views
{
    /// <summary>Shows the navigation store's view model, and the modal store's over it.</summary>
    public partial class MainWindow : Window
    {
        public MainWindow(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore)
        {
            InitializeComponent();
            navigationStore.CurrentViewModelChanged += () => Dispatcher.Invoke(() => Main.Content = navigationStore.CurrentViewModel);
            modalNavigationStore.CurrentViewModelChanged += () => Dispatcher.Invoke(() => Modal.Content = modalNavigationStore.CurrentViewModel);
        }
    }
}
