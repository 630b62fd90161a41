/*
 * Replaces the main navigation store's current screen with a newly built SaveCopyViewModel,
 * passing on the stores, publisher config and services this command was constructed with.
 */
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.ViewModels;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.Command
{
    public class LoadSaveCopyViewModelCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly IValidationService _validationService;
        private readonly IComponentsService _componentsService;
        private readonly ILogService _logService;
        private readonly IIOService _iOService;
        private readonly IBackupService _backupService;
        private readonly IStorageService _storageService;
        private readonly IPublicationProcessFactory _publicationProcessFactory;
        private readonly PublisherConfig _publisherConfig;

        /// <summary>
        /// Unlike the running-publication command, this constructor takes the publisher config
        /// third rather than last, so positional call sites must follow this order.
        /// </summary>
        public LoadSaveCopyViewModelCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, PublisherConfig publisherConfig, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService ioService, IBackupService backupService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _publisherConfig = publisherConfig;
            _validationService = validationService;
            _componentsService = componentsService;
            _logService = logService;
            _iOService = ioService;
            _backupService = backupService;
            _storageService = storageService;
            _publicationProcessFactory = publicationProcessFactory;
        }

        public override void Execute(object parameter)
        {
            // A new SaveCopyViewModel is created on every call and replaces the instance the store
            // held; the modal store is shared with it unchanged.
            _navigationStore.CurrentViewModel = new SaveCopyViewModel(_navigationStore, _modalNavigationStore, _publisherConfig, _validationService, _componentsService, _logService, _iOService, _backupService, _storageService, _publicationProcessFactory);
        }
    }
}
