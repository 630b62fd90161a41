/*
 * Cancels an update and quits the app: it stops the download process, signals the cancellation
 * token source, closes the modal and shuts down the WPF application.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Stores;
using System.Threading;
using System.Windows;

namespace SelroLin.Commands
{
    internal class SubmitCancelUpdateCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly UpdateConfig _updateConfig;
        private readonly IPublicationsService _publicationsService;
        private readonly IDownloadService _downloadService;

        public SubmitCancelUpdateCommand(NavigationStore navigationStore,
                                         ModalNavigationStore modalNavigationStore,
                                         CancellationTokenSource cancellationTokenSource,
                                         UpdateConfig updateConfig,
                                         IPublicationsService publicationsService,
                                         IDownloadService downloadService)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _cancellationTokenSource = cancellationTokenSource;
            _updateConfig = updateConfig;
            _publicationsService = publicationsService;
            _downloadService = downloadService;
        }

        /// <summary>
        /// The parameter is ignored; the download service is cancelled first, then the token
        /// source, then the modal is closed, and only then does shutdown begin.
        /// </summary>
        public override void Execute(object parameter)
        {
            _downloadService.CancelDownloadProcess();
            // Cancel marks every token from this source as cancelled, so any work observing one of
            // those tokens can stop.
            _cancellationTokenSource.Cancel();
            _modalNavigationStore.Close();
            System.Windows.Application.Current.Shutdown();
        }
    }
}
