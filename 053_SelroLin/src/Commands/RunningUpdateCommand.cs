/*
 * Drives the download stage of an update as an async command. It cleans the product temp folder,
 * asks the publication service for package download data, then walks the current publication items
 * in order. It downloads each matching package that has files to fetch, while both services report
 * progress through ChangeProgressAsync into the running-update view model. After the loop it shows
 * an indeterminate finalizing state, lets the publication service finalize the packages and file
 * lists, and invokes the view model's completed callback. A cancellation request ends the run
 * quietly, and an exception replaces the modal with an error message.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Progress;
using SelroLin.Resources.UpdateResources;
using SelroLin.Stores;
using SelroLin.ViewModels;
using System;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;

namespace SelroLin.Commands
{
    public class RunningUpdateCommand : AsyncCommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly UpdateConfig _updateConfig;
        private readonly RunningUpdateViewModel _runningUpdateViewModel;
        private readonly IPublicationsService _publicationsService;
        private readonly IIOService _ioService;
        private readonly IDownloadService _downloadService;
        /// <summary>
        /// Looks up strings in UpdateResources by name, so a progress step's enum name can be
        /// turned into display text.
        /// </summary>
        private readonly ResourceManager _resourceManager = new ResourceManager(typeof(UpdateResources));
        /// <summary>
        /// Sum of TotalFilesCount over the update packages, handed to each download as the overall
        /// file count.
        /// </summary>
        private int _totalFiles;
        private readonly CancellationTokenSource _cancellationTokenSource;

        public RunningUpdateCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, UpdateConfig updateConfig,
            RunningUpdateViewModel runningUpdateViewModel, IPublicationsService publicationsService, IIOService ioService, IDownloadService downloadService, CancellationTokenSource cancellationTokenSource)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _updateConfig = updateConfig;
            _runningUpdateViewModel = runningUpdateViewModel;
            _publicationsService = publicationsService;
            _ioService = ioService;
            _downloadService = downloadService;
            _cancellationTokenSource = cancellationTokenSource;

            // Both services share one progress callback, so whichever stage is running writes into
            // the same view model fields.
            _publicationsService.SetReportProgressActionAsync(ChangeProgressAsync);
            _downloadService.SetReportProgressActionAsync(ChangeProgressAsync);
        }
        public override async Task ExecuteAsync(object parameter)
        {
            try
            {
                _runningUpdateViewModel.Total = UpdateResources.CheckingFiles;

                // Cleaning happens before any network call, so a failure here shows the error
                // modal without contacting the server.
                this._ioService.CleanTempFolder(_updateConfig.ProductTempPath);

                // UpdatePackages and CurrentPublicationsPackageItems are read from _updateConfig
                // right after this call.
                await _publicationsService.GetPackageDownloadUpdateAsync();

                foreach (Model.Updates.Entities.UpdatePackage updatePackage in _updateConfig.UpdatePackages)
                    _totalFiles += updatePackage.TotalFilesCount;

                int countTotal = 0;

                foreach (Model.Publications.Entities.PublicationPackageItem publicationPackageItem in _updateConfig.CurrentPublicationsPackageItems)
                {
                    // Checked before each item. Returning here skips finalizing and the completed
                    // screen and shows no message.
                    if (_cancellationTokenSource.IsCancellationRequested)
                    {
                        return;
                    }

                    // Only visible items are counted; for example, items that are visible, hidden
                    // and visible give 1/2, 1/2 and 2/2 across three passes. The total is
                    // recounted with LINQ on every pass.
                    if (publicationPackageItem.IsVisibleOnUI)
                    {
                        countTotal++;
                    }

                    _runningUpdateViewModel.ResultTotal = string.Format("{0}/{1}", countTotal, _updateConfig.CurrentPublicationsPackageItems.Where(p => p.IsVisibleOnUI).Count());

                    // Takes the first package whose ComponentPublicationId equals the item's
                    // PublicationId. Items without one, or whose package has nothing to download,
                    // only update the counter.
                    var packageDownload = _updateConfig.UpdatePackages.Where(p => p.ComponentPublicationId == publicationPackageItem.PublicationId).FirstOrDefault();

                    if (packageDownload != null && packageDownload.ItemsToDownload.Count() > 0)
                    {
                        // SetTotalSize runs before TotalSize is read for the label, which shows
                        // the component name followed by the size.
                        packageDownload.SetTotalSize();
                        _runningUpdateViewModel.ComponentName = publicationPackageItem.ComponentName + " - " + packageDownload.TotalSize;

                        // Servers are fetched per publication. The download then receives the
                        // package, those servers, the overall file count and the shared token
                        // source.
                        var publicationServers = await _downloadService.GetPublicationServersAsync(publicationPackageItem.PublicationId);

                        await _downloadService.DownloadBootstrapAsync(packageDownload, publicationServers, _totalFiles, this._cancellationTokenSource);

                        // Checked again after the download, so a cancel during it stops the loop
                        // before the next item.
                        if (_cancellationTokenSource.IsCancellationRequested)
                            return;

                    }
                }

                // The finalizing text and indeterminate bar are set on a pool thread and awaited,
                // so FinalizeAsync starts only after they are in place.
                await Task.Run(() => { this.SetFinalizingProgress(); });

                await _publicationsService.FinalizeAsync(_updateConfig.UpdatePackages, _updateConfig.ComponentFilesLists);

                // Null-conditional, so when no callback is set the run simply ends after
                // finalizing.
                _runningUpdateViewModel.LoadCompletedViewModelCommandCommand?.Invoke();
            }
            catch (Exception ex)
            {
                // Any failure, including one from FinalizeAsync, closes the current modal and
                // shows the handled exception text as an error.
                _modalNavigationStore.Close();
                ErrorMessageViewModel errorMessageViewModel = new ErrorMessageViewModel(
                    _modalNavigationStore,
                    Infraestructure.Helpers.ExceptionHandler.HandleException(ex),
                    "SelroLin",
                    Model.Commom.Enums.eMessageType.Error);
                _modalNavigationStore.CurrentViewModel = errorMessageViewModel;
            }
        }

        /// <summary>
        /// Runs synchronously for each report. Total comes from the resource whose name matches
        /// UpdateStep, and ResourceManager.GetString returns null if no resource has that name.
        /// ResultComponent reads "2 / 5" for item 2 of 5.
        /// </summary>
        public void ChangeProgressAsync(UpdaterListProgressInfo updaterListProgressInfo)
        {
            _runningUpdateViewModel.Total = _resourceManager.GetString(updaterListProgressInfo.UpdateStep.ToString());
            _runningUpdateViewModel.ComponentName = updaterListProgressInfo.Description;
            _runningUpdateViewModel.ResultComponent = updaterListProgressInfo.CurrentItem + " / " + updaterListProgressInfo.TotalItems;
            _runningUpdateViewModel.ProgressComponent = updaterListProgressInfo.Percentage;
            _runningUpdateViewModel.ProgressTotal = updaterListProgressInfo.TotalPercentage;
        }

        /// <summary>
        /// Blanks both counters and the component bar, then switches the bar to indeterminate;
        /// ProgressTotal keeps its last value.
        /// </summary>
        private void SetFinalizingProgress()
        {
            _runningUpdateViewModel.Total = UpdateResources.Finalizing;
            _runningUpdateViewModel.ComponentName = UpdateResources.Wait;
            _runningUpdateViewModel.ResultTotal = string.Empty;
            _runningUpdateViewModel.ResultComponent = string.Empty;
            _runningUpdateViewModel.ProgressComponent = 0;
            _runningUpdateViewModel.ProgressIsIndeterminate = true;
        }
    }
}
