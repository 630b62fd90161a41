using System.Windows.Input;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Command;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.ViewModels
{
    /// <summary>The folder whose files the chosen component publishes.</summary>
    public class SourceFolderViewModel : ViewModelBase
    {
        private readonly PublisherConfig _publisherConfig;

        public ComponentViewModel ComponentViewModel { get; }

        public string SourceFolder
        {
            get => _publisherConfig.SourceFolder;
            set { _publisherConfig.SetSourceFolder(value); OnPropertyChanged(); }
        }

        public ICommand NextCommand { get; }

        public ProgressPhaseBarViewModel ProgressPhaseBarViewModel { get; }

        public SourceFolderViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, ComponentViewModel componentViewModel, PublisherConfig publisherConfig, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService ioService, IBackupService backupService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory)
        {
            _publisherConfig = publisherConfig;
            ComponentViewModel = componentViewModel;
            ProgressPhaseBarPhase = 1;
            ProgressPhaseBarViewModel = new ProgressPhaseBarViewModel(this);
            NextCommand = new LoadSaveCopyViewModelCommand(navigationStore, modalNavigationStore, publisherConfig, validationService, componentsService, logService, ioService, backupService, storageService, publicationProcessFactory);
        }
    }
}
