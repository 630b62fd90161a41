using System.Windows.Input;
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Command;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.ViewModels
{
    /// <summary>The folder that keeps a copy of the published files (optional), then the publication, continued when it can be.</summary>
    public class SaveCopyViewModel : ViewModelBase
    {
        private readonly PublisherConfig _publisherConfig;

        public string FolderChose
        {
            get => _publisherConfig.SaveCopyFolder;
            set { _publisherConfig.SetSaveCopyFolder(value); OnPropertyChanged(); }
        }

        public ICommand SaveCopyCommand { get; }

        public ICommand PublishCommand { get; }

        public ICommand LoadRunningPublicationProcessCommand { get; }

        public ProgressPhaseBarViewModel ProgressPhaseBarViewModel { get; }

        public SaveCopyViewModel(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, PublisherConfig publisherConfig, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService ioService, IBackupService backupService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory)
        {
            _publisherConfig = publisherConfig;
            ProgressPhaseBarPhase = 2;
            ProgressPhaseBarViewModel = new ProgressPhaseBarViewModel(this);
            SaveCopyCommand = new SaveCopyCommand(modalNavigationStore, this, logService);
            LoadRunningPublicationProcessCommand = new LoadRunningPublicationViewModelCommand(navigationStore, modalNavigationStore, validationService, componentsService, logService, backupService, ioService, storageService, publicationProcessFactory, publisherConfig);
            PublishCommand = new LoadContinuePublicationCommand(navigationStore, modalNavigationStore, publisherConfig, this, validationService, componentsService, logService, backupService, ioService, storageService, publicationProcessFactory);
        }
    }
}
