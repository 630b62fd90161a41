/*
 * Cancels a running publication and moves the user to the save-copy view. Execute first signals
 * the cancellation source it was given, so code holding that same source sees
 * IsCancellationRequested at its next check. It then closes the confirmation modal and runs
 * LoadSaveCopyViewModelCommand built from the remaining dependencies. Apart from the cancellation
 * source, each dependency is only stored and forwarded unchanged.
 */
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Stores;
using System.Threading;

namespace Zentato.Publisher.Command
{
    class SubmitCancelPublicationCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        /// <summary>
        /// The only dependency this class uses itself; the others exist to build the follow-up
        /// command.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly PublisherConfig _publisherConfig;
        private readonly IValidationService _validationService;
        private readonly IComponentsService _componentsService;
        private readonly ILogService _logService;
        private readonly IIOService _iOService;
        private readonly IBackupService _backupService;
        private readonly IStorageService _storageService;
        private readonly IPublicationProcessFactory _publicationProcessFactory;

        public SubmitCancelPublicationCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, CancellationTokenSource cancellationTokenSource, PublisherConfig publisherConfig, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService iOService, IBackupService backupService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _cancellationTokenSource = cancellationTokenSource;
            _publisherConfig = publisherConfig;
            _validationService = validationService;
            _componentsService = componentsService;
            _logService = logService;
            _iOService = iOService;
            _backupService = backupService;
            _storageService = storageService;
            _publicationProcessFactory = publicationProcessFactory;
        }

        public override void Execute(object parameter)
        {
            // Cancellation is signalled before any navigation, so the publication stops at its
            // next check even while the next view loads. Calling Cancel on a source that is
            // already cancelled has no further effect.
            _cancellationTokenSource.Cancel();
            _modalNavigationStore.Close();

            // A new command is built on every execution without the cancellation source, and each
            // other dependency is passed through as received.
            LoadSaveCopyViewModelCommand loadSaveCopyViewModelCommand = new LoadSaveCopyViewModelCommand(
                _navigationStore, _modalNavigationStore, _publisherConfig, _validationService, _componentsService, _logService,  _iOService,  _backupService,  _storageService, _publicationProcessFactory);
            loadSaveCopyViewModelCommand.Execute(null);
        }
    }
}
