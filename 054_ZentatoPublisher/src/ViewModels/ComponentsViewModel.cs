using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Command;
using Zentato.Publisher.Infraestructure.Helpers;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.ViewModels
{
    /// <summary>The first screen: the components of the service, filtered by the search text.</summary>
    public class ComponentsViewModel : ViewModelBase
    {
        private string _textSearch = string.Empty;
        private ObservableCollection<ComponentViewModel> _filteredComponents = new ObservableCollection<ComponentViewModel>();

        public ObservableCollection<ComponentViewModel> Components { get; } = new ObservableCollection<ComponentViewModel>();

        public ObservableCollection<ComponentViewModel> FilteredComponents { get => _filteredComponents; set { _filteredComponents = value; OnPropertyChanged(); } }

        public string TextSearch
        {
            get => _textSearch;
            set
            {
                _textSearch = value;
                OnPropertyChanged();
                FilterComponentsCommand.Execute(null);
            }
        }

        public ICommand FilterComponentsCommand { get; }

        public ProgressPhaseBarViewModel ProgressPhaseBarViewModel { get; }

        /// <summary>Loads the components; LoadAsync's task, for whoever waits for it.</summary>
        public Task Loading { get; }

        public ComponentsViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, PublisherConfig publisherConfig, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService ioService, IBackupService backupService, IStorageService storageService, IComponentTypesService componentTypesService, IPublicationProcessFactory publicationProcessFactory)
        {
            ProgressPhaseBarPhase = 0;
            ProgressPhaseBarViewModel = new ProgressPhaseBarViewModel(this);
            FilterComponentsCommand = new FilterComponentsCommand(this);
            Loading = LoadAsync(componentsService, modalNavigationStore, logService, component => new LoadSourceFolderViewModelCommand(component, navigationStore, modalNavigationStore, publisherConfig, validationService, componentsService, logService, ioService, backupService, storageService, componentTypesService, publicationProcessFactory));
        }

        /// <summary>A failing lookup shows its error in the modal, as the commands do.</summary>
        private async Task LoadAsync(IComponentsService componentsService, ModalNavigationStore modalNavigationStore, ILogService logService, System.Func<ComponentViewModel, ICommand> chooseCommand)
        {
            try
            {
                foreach (var component in (await componentsService.GetComponentsAsync()).OrderBy(c => c.FriendlyName))
                {
                    var viewModel = new ComponentViewModel(component);
                    viewModel.ChooseCommand = chooseCommand(viewModel);
                    Components.Add(viewModel);
                }
            }
            catch (System.Exception exception)
            {
                modalNavigationStore.CurrentViewModel = new ErrorMessageViewModel(modalNavigationStore, ExceptionHandler.HandleException(exception, logService), "Zentato Publisher");
            }

            FilterComponentsCommand.Execute(null);
        }
    }
}
