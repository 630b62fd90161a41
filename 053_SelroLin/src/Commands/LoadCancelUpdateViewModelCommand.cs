/*
 * Opens the cancel-update confirmation as a modal. Executing it puts a new CancelUpdateViewModel
 * into the modal navigation store, built from the stores, the shared cancellation token source,
 * the update config, the publication and download services, and the Yes/No question texts. If
 * building it throws, the error is logged, the modal is closed and an error message view takes its
 * place.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Infraestructure.Helpers;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Commom.Enums;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using SelroLin.ViewModels;
using Serilog;
using System;
using System.Threading;

namespace SelroLin.Commands
{
    internal class LoadCancelUpdateViewModelCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly UpdateConfig _updateConfig;
        /// <summary>
        /// The same instance is handed on unchanged to the confirmation view model, so the dialog
        /// and the running update share one cancellation state.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IPublicationsService _publicationsService;
        private readonly IIOService _ioService;
        private readonly IDownloadService _downloadService;

        public LoadCancelUpdateViewModelCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, UpdateConfig updateConfig, CancellationTokenSource cancellationTokenSource, IPublicationsService publicationsService, IIOService ioService, IDownloadService downloadService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _updateConfig = updateConfig;
            _cancellationTokenSource = cancellationTokenSource;
            _publicationsService = publicationsService;
            _ioService = ioService;
            _downloadService = downloadService;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // A new view model is built on each execution, so a reopened dialog starts fresh.
                // The title, the question resource and the Yes/No button texts are fixed here.
                _modalNavigationStore.CurrentViewModel = new CancelUpdateViewModel(
                    _navigationStore,
                    _modalNavigationStore,
                    _cancellationTokenSource,
                    _updateConfig,
                    _publicationsService,
                    _downloadService,
                    UpdateResources.WantCancel,
                    "SelroLin",
                    eMessageType.Question,
                    UpdateResources.Yes,
                    UpdateResources.No
                    );
            }
            catch (Exception ex)
            {
                // The exception is logged before the modal is touched, so the entry is written
                // even if closing or showing the error modal throws as well.
                Log.Error(ex, "Error on LoadCancelUpdateViewModelCommand");
                _modalNavigationStore.Close();
                ErrorMessageViewModel errorMessageViewModel = new ErrorMessageViewModel(
                    _modalNavigationStore,
                    ExceptionHandler.HandleException(ex),
                    "SelroLin",
                    eMessageType.Error);
                _modalNavigationStore.CurrentViewModel = errorMessageViewModel;
            }
        }
    }
}
