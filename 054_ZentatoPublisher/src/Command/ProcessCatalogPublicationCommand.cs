/*
 * Resolves the license product and component for a catalog publication from the publication
 * settings. ExecuteAsync requires a publication path and either a library id or a non-zero
 * component id. With a library id, it fetches the product, stores it in the publisher config, then
 * fetches and stores the component for that product and serial number. Any failure closes the
 * current modal and opens an error modal in its place.
 */
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Infraestructure.Helpers;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.ViewModels;
using Zentato.Publisher.Stores;
using System;
using System.Threading.Tasks;
using Zentato.Publisher.Application.Exceptions;

namespace Zentato.Publisher.Command
{
    public class ProcessCatalogPublicationCommand : AsyncCommandBase
    {
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly PublisherConfig _publisherConfig;
        private readonly IProductsService _productsService;
        private readonly IComponentsService _componentsService;
        private readonly ILogService _logService;

        public ProcessCatalogPublicationCommand(ModalNavigationStore modalNavigationStore, PublisherConfig publisherConfig, IProductsService propductsService, IComponentsService componentsService, ILogService logService)
        {
            _modalNavigationStore = modalNavigationStore;
            _publisherConfig = publisherConfig;
            _productsService = propductsService;
            _componentsService = componentsService;
            _logService = logService;
        }

        public override async Task ExecuteAsync(object? parameter)
        {
            try
            {
                if (string.IsNullOrEmpty(_publisherConfig.PublicationIni.PublicationPath))
                {
                    throw new ArgumentNullException(nameof(_publisherConfig.PublicationIni.PublicationPath));
                }

                // Only an empty library id combined with a component id of 0 is rejected; a
                // component id alone passes this check but loads nothing below.
                if (string.IsNullOrEmpty(_publisherConfig.PublicationIni.LibraryId) && _publisherConfig.PublicationIni.ComponentId == 0)
                {
                    throw new ArgumentNullException(_publisherConfig.PublicationIni.LibraryId);
                }

                if (!string.IsNullOrEmpty(_publisherConfig.PublicationIni.LibraryId))
                {

                    // The product must be fetched before the component, because the component
                    // lookup uses the product's Id.
                    var product = await _productsService.GetLicenseProductAsync(_publisherConfig.PublicationIni.LibraryId, _publisherConfig.PublicationIni.ProductId);

                    _publisherConfig.SetLicenseProduct(product);

                    var component = await _componentsService.GetComponentByProductIdAsync(_publisherConfig.PublicationIni?.SerialNumber, product!.Id);

                    _publisherConfig.SetComponent(component);
                }
            }
            catch (CustomException customEx)
            {
                // Closing first clears whatever modal was open before the error modal is shown.
                _modalNavigationStore.Close();
                // CustomException is caught ahead of the general handler and is the only path that
                // passes eMessageType.Error explicitly.
                _modalNavigationStore.CurrentViewModel = new ErrorMessageViewModel(_modalNavigationStore, ExceptionHandler.HandleException(customEx, _logService), "Zentato Publisher", eMessageType.Error);
            }

            catch (Exception ex)
            {
                _modalNavigationStore.Close();
                _modalNavigationStore.CurrentViewModel = new ErrorMessageViewModel(_modalNavigationStore, ExceptionHandler.HandleException(ex, _logService), "Zentato Publisher");
            }
        }
    }
}
