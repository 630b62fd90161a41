/*
 * Replaces the main navigation store's current screen with a new RunningPublicationViewModel,
 * handing it the stores, services and publisher config captured at construction.
 */
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.ViewModels;
using Zentato.Publisher.Stores;

namespace Zentato.Publisher.Command
{
    internal class LoadRunningPublicationViewModelCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly IValidationService _validationService;
        private readonly IComponentsService _componentsService;
        private readonly ILogService _logService;
        private readonly IBackupService _backupService;
        private readonly IIOService _iOService;
        private readonly IStorageService _storageService;
        private readonly IPublicationProcessFactory _publicationProcessFactory;
        private readonly PublisherConfig _publisherConfig;

        /// <summary>
        /// The constructor only stores its dependencies; no view model is created until Execute
        /// runs.
        /// </summary>
        public LoadRunningPublicationViewModelCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, IValidationService validationService, IComponentsService componentsService, ILogService logService, IBackupService backupService, IIOService iosService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory, PublisherConfig publisherConfig)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _validationService = validationService;
            _componentsService = componentsService;
            _logService = logService;
            _backupService = backupService;
            _iOService = iosService;
            _storageService = storageService;
            _publicationProcessFactory = publicationProcessFactory;
            _publisherConfig = publisherConfig;
        }

        public override void Execute(object parameter)
        {
            // Each call builds a fresh view model, so no state carries over from an earlier
            // running-publication screen. The IO service is passed before the backup service here,
            // which is the reverse of this constructor's parameter order.
            _navigationStore.CurrentViewModel = new RunningPublicationViewModel(_navigationStore, _modalNavigationStore, _validationService, _componentsService, _logService, _iOService, _backupService, _storageService, _publicationProcessFactory, _publisherConfig);
        }
    }
}
