/*
 * Moves from component selection to the source-folder screen for the chosen component. Execute
 * first asks the component-types service for the component's type, using its id and the
 * publication serial number, and sets that type on the component. It then makes the component
 * current in the publisher config and navigates to a new SourceFolderViewModel. The config and the
 * next screen receive the component only after its type is set, and a failed lookup leaves both
 * unchanged.
 */
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Infraestructure.Helpers;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.ViewModels;
using Zentato.Publisher.Stores;

using System;
using System.Threading.Tasks;

namespace Zentato.Publisher.Command
{
    public class LoadSourceFolderViewModelCommand : CommandBase
    {
        /// <summary>
        /// Although declared nullable, this is dereferenced with ! in Execute and SetComponentType,
        /// so a null value raises inside SetComponentType and is reported through the error modal.
        /// </summary>
        private readonly ComponentViewModel? _componentViewModel;
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNaviationStore;
        private readonly IValidationService _validationService;
        private readonly IComponentsService _componentsService;
        private readonly ILogService _logService;
        private readonly IIOService _iOService;
        private readonly IBackupService _backupService;
        private readonly IStorageService _storageService;
        private readonly IComponentTypesService _componentTypesService;
        private readonly IPublicationProcessFactory _publicationProcessFactory;
        private readonly PublisherConfig _publisherConfig;

        public LoadSourceFolderViewModelCommand(ComponentViewModel? componentViewModel, NavigationStore navigationStore, ModalNavigationStore modalNaviationStore, PublisherConfig publisherConfig, IValidationService validationService, IComponentsService componentsService, ILogService logService, IIOService iOService, IBackupService backupService, IStorageService storageService, IComponentTypesService componentTypesService, IPublicationProcessFactory publicationProcessFactory)
        {
            _componentViewModel = componentViewModel;
            _navigationStore = navigationStore;
            _modalNaviationStore = modalNaviationStore;
            _validationService = validationService;
            _componentsService = componentsService;
            _logService = logService;
            _iOService = iOService;
            _backupService = backupService;
            _storageService = storageService;
            _componentTypesService = componentTypesService;
            _publicationProcessFactory = publicationProcessFactory;
            _publisherConfig = publisherConfig;
        }

        /// <summary>
        /// A failed type lookup shows the error modal and stays on this screen; the screen changes
        /// only once the await finishes.
        /// </summary>
        public override async void Execute(object parameter)
        {
            try
            {
                await SetComponentType(_componentViewModel!);
            }
            catch (Exception ex)
            {
                // The exception and the log service go to ExceptionHandler.HandleException, and
                // whatever it returns is given to the error view model.
                _modalNaviationStore.CurrentViewModel = new ErrorMessageViewModel(_modalNaviationStore, ExceptionHandler.HandleException(ex, _logService), "Zentato Publisher");
                return;
            }
            
            _publisherConfig.SetComponent(_componentViewModel!.Component);

            _navigationStore.CurrentViewModel = new SourceFolderViewModel(_navigationStore, _modalNaviationStore, _componentViewModel,_publisherConfig, _validationService, _componentsService, _logService, _iOService, _backupService, _storageService, _publicationProcessFactory);
        }

        private async Task SetComponentType(ComponentViewModel? componentViewModel)
        {
            var component = _componentViewModel!.Component;

            // The component id is read from the parameter but the component from the field; the
            // only caller passes the field, so both refer to the same view model. A missing
            // PublicationIni sends a null serial number instead of throwing.
            var componentType = await _componentTypesService.GetComponentTypeAsync(componentViewModel!.ComponentId, _publisherConfig?.PublicationIni?.SerialNumber);

            component!.SetComponentType(componentType);
        }
    }
}
