/*
 * Resumes an interrupted publication from the continue-publication modal. Execute marks the
 * PublisherConfig as a continuation, closes the modal and runs
 * LoadRunningPublicationViewModelCommand with the same dependencies and config. The other fields
 * are only stored and forwarded.
 */
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.Command
{
    class SubmitContinuePublicationCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly PublisherConfig _publisherConfig;
        private readonly IValidationService _validationService;
        private readonly IComponentsService _componentsService;
        private readonly ILogService _logService;
        private readonly IIOService _ioService;
        private readonly IBackupService _backupService;
        private readonly IStorageService _storageService;
        private readonly IPublicationProcessFactory _publicationProcessFactory;

        public SubmitContinuePublicationCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, PublisherConfig publisherConfig, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService iOService, IBackupService backupService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _validationService = validationService;
            _componentsService = componentsService;
            _publisherConfig = publisherConfig;
            _logService = logService;
            _ioService = iOService;
            _backupService = backupService;
            _storageService = storageService;
            _publicationProcessFactory = publicationProcessFactory;
        }

        public override void Execute(object parameter)
        {
            // Set before loading, so a PublicationProcessCommand that reads this config skips
            // pre-copy and copy and begins at pre-upload.
            _publisherConfig.SetContinuePublication(true);

            // The modal is closed before the running-publication command executes.
            _modalNavigationStore.Close();

            // The argument order differs from this constructor: the backup service comes before
            // the IO service and the config goes last.
            LoadRunningPublicationViewModelCommand loadRunningPublicationViewModelCommand = new LoadRunningPublicationViewModelCommand(
                _navigationStore, _modalNavigationStore, _validationService, _componentsService, _logService,  _backupService,  _ioService,  _storageService, _publicationProcessFactory, _publisherConfig);
            loadRunningPublicationViewModelCommand.Execute(null);
        }
    }
}
