/*
 * Drives one publication run for the configured component and mirrors its progress into the
 * running-publication view model. ExecuteAsync asks the factory for a process that matches the
 * component type and gives it this command's callbacks. It then awaits pre-copy, copy, pre-upload,
 * upload, finish and backup in that order, checking the cancellation source after each stage; when
 * continuing a publication, pre-copy and copy are skipped. The IO, backup and storage services
 * receive the same callbacks in the constructor, so their progress reports also pass through
 * ChangeProgress into UpdateProgressAsync. That method picks a per-step helper, which fills
 * CurrentAction, CurrentRunning, CurrentProgress, Progress and IsIndeterminate. A completed run
 * shows a summary message, empties the temp folder and shuts the application down.
 */
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Infraestructure.Helpers;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.Resources.PublisherResources;
using Zentato.Publisher.ViewModels;
using Zentato.Publisher.Views.UserControlViews;
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Zentato.Publisher.Command
{
    public class PublicationProcessCommand : AsyncCommandBase
    {
        /// <summary>
        /// Step labels are looked up by the name of each ePublicationSteps member. For example,
        /// ePublicationSteps.Copy reads the resource key "Copy".
        /// </summary>
        private readonly ResourceManager _resourceManager = new ResourceManager(typeof(PublisherResources));
        private readonly RunningPublicationViewModel _runningPublicationViewModel;
        private readonly UploadProgressViewModel _uploadProgressViewModel;
        private readonly Stores.ModalNavigationStore _modalNavigationStore;
        private readonly ILogService _logsService;
        private readonly IPublicationProcessFactory _publicationProcessFactory;
        private readonly IIOService _ioService;
        private readonly IBackupService _backupService;
        private readonly IStorageService _storageService;
        private readonly PublisherConfig _publisherConfig;
        /// <summary>
        /// Passed to the factory and polled by ExecuteAsync between stages. Any code that cancels
        /// this same source stops the run at its next check.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Assigned only at the start of ExecuteAsync. The two-argument ChangeProgress,
        /// SetViewModelValues and every helper read it, so they rely on ExecuteAsync having started
        /// first.
        /// </summary>
        private ReportProgressViewModel _publicationProgressViewModel;
        public PublicationProcessCommand(CancellationTokenSource cancellationTokenSource, RunningPublicationViewModel runningPublicationViewModel, Stores.ModalNavigationStore modalNavigationStore, PublisherConfig publisherConfig, ILogService logsService, IIOService ioService, IBackupService backupService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory)
        {
            _runningPublicationViewModel = runningPublicationViewModel;
            _modalNavigationStore = modalNavigationStore;
            _logsService = logsService;
            _ioService = ioService;
            _backupService = backupService;
            _storageService = storageService;
            _publicationProcessFactory = publicationProcessFactory;
            _publisherConfig = publisherConfig;
            _cancellationTokenSource = cancellationTokenSource;
            // Created once here and only read for its Description. Nothing in this class assigns
            // its properties.
            _uploadProgressViewModel = new UploadProgressViewModel();

            // The IO service gets both overloads. The step-only form switches the label and makes
            // the bar indeterminate, while the detailed form also carries percentages and item
            // details.
            _ioService.SetReportProgressAction(new Action<ePublicationSteps>(ChangeProgress));
            _ioService.SetReportProgressAction(new Action<PublicationProgressInfo, ePublicationSteps>(this.ChangeProgress));
            // Backup and storage receive a method group, so the overload that binds depends on the
            // delegate type each setter expects.
            _backupService.SetReportProgressAction(this.ChangeProgress);
            _storageService.SetReportProgressAction(this.ChangeProgress);
            _storageService.SetReportProgressActionAsync(this.ChangeProgress);
        }

        public override async Task ExecuteAsync(object parameter)
        {
            try
            {
                // Each run starts at 0% in the PreparingFiles step, before the process can report
                // anything.
                this._publicationProgressViewModel = new ReportProgressViewModel(0, ePublicationSteps.PreparingFiles);

                // The factory chooses the publication process from the component type in the
                // config and shares this command's cancellation source with it.
                IBasePublicationService publicationProcess = _publicationProcessFactory.Fabricate(_cancellationTokenSource, _publisherConfig.Component.ComponentType.EComponentType);
                publicationProcess.SetReportProgressAction(this.ChangeProgress);
                publicationProcess.SetReportProgressActionAsync(this.ChangeProgress);
                // Lets the process push the total and current item counts that the copy display
                // shows as current/total.
                publicationProcess.SetViewModelValuesAction(this.SetViewModelValues);

                // A continued publication resumes directly at pre-upload, so the source folder is
                // neither read nor copied again.
                if (!_publisherConfig.ContinuePublication)
                {
                    DirectoryInfo directory = new DirectoryInfo(_publisherConfig.SourceFolder);

                    // Re-reads the source folder from its parent's listing with a case-insensitive
                    // name match. The path passed on therefore uses the folder name as stored on
                    // disk: a configured "build" whose disk entry is "Build" yields a FullName
                    // ending in "Build".
                    DirectoryInfo parentDirectory = directory.Parent.GetDirectories().Where(d => d.Name.Equals(directory.Name, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

                    //PRE COPY
                    await Task.Run(async () =>
                        {
                            // Each stage runs through Task.Run so the file and network work stays
                            // off the UI thread. Awaiting each call keeps the stages strictly one
                            // after another.
                            await publicationProcess.PreCopyAsync(parentDirectory.FullName);
                        }
                    );

                    // Cancelling during the copy phase removes the partial publication before
                    // returning. The later stages return on cancellation without this cleanup.
                    if (_cancellationTokenSource.IsCancellationRequested)
                    {
                        await Task.Run(async () =>
                            {
                                await publicationProcess.CleanOldPublicationAsync();
                            }
                        );
                        return;
                    }

                    //COPY
                    await Task.Run(() =>
                        {
                            // Copy is synchronous, so it is wrapped in a plain Task.Run without an
                            // inner await.
                            publicationProcess.Copy(parentDirectory.FullName);
                        }
                    );

                    if (_cancellationTokenSource.IsCancellationRequested)
                    {
                        await Task.Run(async () =>
                           {
                               await publicationProcess.CleanOldPublicationAsync();
                           }
                        );
                        return;
                    }
                }

                //PRE UPLOAD
                await Task.Run(async () =>
                   {
                       await publicationProcess.PreUploadAsync();
                   }
                );

                // Returning here skips the closing message, the temp-folder cleanup and the
                // shutdown, so the application stays open.
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                //UPLOAD
                await Task.Run(async () =>
                   {
                       await publicationProcess.UploadAsync();
                   }
                );

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                //FINISH
                await Task.Run(async () =>
                   {
                       // Finalization keeps a fixed order: record the publication, mark it
                       // finished, finish, then delete the control lists.
                       await publicationProcess.CreatePublicationAsync();
                       await publicationProcess.SetFinishedPublicationAsync();
                       await publicationProcess.FinishAsync();
                       publicationProcess.DeleteAllControlLists();
                   }
                );

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                //BACKUP
                await publicationProcess.BackupFilesAsync();

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                // Invalid files are counted by component name once every stage is done. A count
                // above zero turns the closing message into a warning. That warning carries an
                // InvalidFilesException holding the invalid-files path; the exception is handed to
                // the window, not thrown.
                int invalidFilesCount =
                      _ioService.CountInvalidFiles(_publisherConfig.Component.Name);
                if (invalidFilesCount > 0)
                {
                    string errorMessage = string.Format(PublisherResources.InvalidFilesFound, invalidFilesCount.ToString());
                    InvalidFilesException exception = new InvalidFilesException(
                        errorMessage,
                        _ioService.GetInvalidFilesPath(_publisherConfig.Component.Name)
                    );
                    MessageWindow.Show(errorMessage, "Zentato Publisher", eMessageType.Warning, false, null, null, true, exception);
                }
                else
                {
                    MessageWindow.Show(PublisherResources.PublicationDone, "Zentato Publisher", eMessageType.Warning, false, null, null, false, null);
                }

                await Task.Run(() =>
                    {
                        publicationProcess.CleanTempFolder();
                    }
                );

                // Reached only after a run that finished without cancellation or exception.
                System.Windows.Application.Current.Shutdown();
            }
            catch (OperationCanceledException)
            {
                // Cancellation that surfaces as an exception ends the run silently, just as the
                // polled checks do.
                return;
            }
            catch (InvalidFilesException invalidFilesException)
            {
                // Each error handler first closes the current modal, then sets the error view
                // model as the new modal.
                _modalNavigationStore.Close();
                // Invalid-file errors pass "Visible" together with the exception's HelpLink. The
                // general handler below passes "Hidden" and no link.
                ErrorMessageViewModel viewModel = new ErrorMessageViewModel(
                _modalNavigationStore,
                ExceptionHandler.HandleException(invalidFilesException, _logsService),
                "Zentato Publisher",
                eMessageType.Error,
                null,
                null,
                "Visible",
                invalidFilesException.HelpLink
                );
                // Tags the error with this command's name so the error view can tell where it came
                // from.
                viewModel.ErrorSource = nameof(PublicationProcessCommand);
                _modalNavigationStore.CurrentViewModel = viewModel;
            }
            catch (Exception e)
            {
                // Any other failure is logged through ExceptionHandler and shown without a help
                // link.
                _modalNavigationStore.Close();
                ErrorMessageViewModel viewModel = new ErrorMessageViewModel(
                    _modalNavigationStore,
                    ExceptionHandler.HandleException(e, _logsService),
                    "Zentato Publisher",
                    eMessageType.Error,
                    null,
                    null,
                    "Hidden",
                    null);
                viewModel.ErrorSource = nameof(PublicationProcessCommand);
                _modalNavigationStore.CurrentViewModel = viewModel;
            }
        }

        /// <summary>
        /// A step-only report changes just the label and makes the bar indeterminate. Percentages,
        /// counts and detail lines keep their last values.
        /// </summary>
        public void ChangeProgress(ePublicationSteps publicationStep) => SetStep(publicationStep);

        /// <summary>
        /// Copies the reported details into the progress view model first, because the helpers read
        /// Description, SizeDescription and ItensDescription from it.
        /// </summary>
        public void ChangeProgress(PublicationProgressInfo publicationProgressInfo, ePublicationSteps publicationStep)
        {
            _publicationProgressViewModel.SetProperties(publicationProgressInfo);

            UpdateProgressAsync(publicationStep, publicationProgressInfo.Percentage);
        }

        /// <summary>
        /// Counts are stored only. They appear on screen the next time a Copy report runs
        /// CopyingFilesChangeProgressAsync.
        /// </summary>
        public void SetViewModelValues(int totalItems, int currentItem)
        {
            _publicationProgressViewModel.TotalItems = totalItems;
            _publicationProgressViewModel.CurrentItem = currentItem;
        }

        /// <summary>
        /// First sets CurrentAction from the step stored in the progress view model, which need not
        /// equal publicationStep. The helper for publicationStep may then overwrite any field.
        /// Steps without a case keep only that label.
        /// </summary>
        public void UpdateProgressAsync(ePublicationSteps publicationStep, int progressPercentage = 0)
        {
            _runningPublicationViewModel.CurrentAction = _resourceManager.GetString(_publicationProgressViewModel.PublicationStep.ToString());

            switch (publicationStep)
            {
                case ePublicationSteps.Checking:
                    {
                        CheckingFilesChangeProgressAsync(progressPercentage);
                        break;
                    }
                case ePublicationSteps.Copy:
                    {
                        CopyingFilesChangeProgressAsync(progressPercentage);
                        break;
                    }
                case ePublicationSteps.Upload:
                    {
                        UploadingFilesChangeProgressAsync(progressPercentage);
                        break;
                    }
                case ePublicationSteps.Services:
                    {
                        ConnectingOnServicesChangeProgressAsync();
                        break;
                    }
                case ePublicationSteps.SavingCopy:
                    {
                        SavingCopyChangeProgressAsync();
                        break;
                    }
                case ePublicationSteps.Packing:
                    {
                        PackingChangeProgressAsync();
                        break;
                    }
                case ePublicationSteps.Finalizing:
                    {
                        FinalizingChangeProgressAsync();
                        break;
                    }
                case ePublicationSteps.PreparingFiles:
                    {
                        PreparingFilesChangeProgressAsync(progressPercentage);
                        break;
                    }
                case ePublicationSteps.Starting:
                    {
                        StartingChangeProgressAsync();
                        break;
                    }
                case ePublicationSteps.CleanTempFolder:
                    {
                        CleanTempFolderChangeProgressAsync();
                        break;
                    }
                case ePublicationSteps.DownloadingComponents:
                    {
                        DownloadingComponentsChangeProgressAsync();
                        break;
                    }
                case ePublicationSteps.CheckingUploadedFiles:
                    {
                        CheckingUploadedFilesChangeProgressAsync(progressPercentage);
                        break;
                    }
                case ePublicationSteps.ProcessingFiles:
                    {
                        ProcessingFilesChangeProgressAsync(progressPercentage);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // At 100% the detail line is blanked after the helper has run. For example, a Copy
            // report at 100 first writes "description - size" and then clears it.
            if (progressPercentage == 100)
            {
                _runningPublicationViewModel.CurrentRunning = string.Empty;
            }
        }

        #region Private Methods

        /// <summary>
        /// Determinate bar with an empty action. The detail line reads "&lt;Checking label&gt; -
        /// &lt;items description&gt;" and the counter shows the percentage, such as "45%".
        /// </summary>
        private void CheckingFilesChangeProgressAsync(int progressPercentage)
        {
            SetIndeterminateProgress(false);
            _runningPublicationViewModel.CurrentAction = string.Empty;
            _runningPublicationViewModel.Progress = progressPercentage;
            _runningPublicationViewModel.CurrentRunning = $"{_resourceManager.GetString(ePublicationSteps.Checking.ToString())} - {_publicationProgressViewModel.ItensDescription}";
            _runningPublicationViewModel.CurrentProgress = $"{progressPercentage}%";
        }

        /// <summary>
        /// The counter shows item counts rather than the percentage. With CurrentItem 3 and
        /// TotalItems 10 it reads "3/10", while the bar still follows progressPercentage.
        /// </summary>
        private void CopyingFilesChangeProgressAsync(int progressPercentage)
        {
            SetIndeterminateProgress(false);
            _runningPublicationViewModel.Progress = progressPercentage;
            _runningPublicationViewModel.CurrentAction = _resourceManager.GetString(ePublicationSteps.Copy.ToString());
            _runningPublicationViewModel.CurrentRunning = $"{_publicationProgressViewModel.Description} - {_publicationProgressViewModel.SizeDescription}";
            _runningPublicationViewModel.CurrentProgress = $"{_publicationProgressViewModel.CurrentItem}/{_publicationProgressViewModel.TotalItems}";
        }

        /// <summary>
        /// Same layout as Checking but with the Upload label: a determinate bar, an empty action
        /// and a "&lt;percent&gt;%" counter.
        /// </summary>
        private void UploadingFilesChangeProgressAsync(int progressPercentage)
        {
            SetIndeterminateProgress(false);
            _runningPublicationViewModel.Progress = progressPercentage;
            _runningPublicationViewModel.CurrentAction = string.Empty;
            _runningPublicationViewModel.CurrentRunning = $"{_resourceManager.GetString(ePublicationSteps.Upload.ToString())} - {_publicationProgressViewModel.ItensDescription}";
            _runningPublicationViewModel.CurrentProgress = $"{progressPercentage}%";
        }

        /// <summary>
        /// Connecting to services has no measurable progress, so the bar becomes indeterminate and
        /// both detail lines are cleared.
        /// </summary>
        private void ConnectingOnServicesChangeProgressAsync()
        {
            SetIndeterminateProgress(true);
            _runningPublicationViewModel.CurrentAction = _resourceManager.GetString(ePublicationSteps.Services.ToString());
            _runningPublicationViewModel.CurrentRunning = string.Empty;
            _runningPublicationViewModel.CurrentProgress = string.Empty;
        }

        /// <summary>
        /// Leaves IsIndeterminate and Progress as the previous step set them. File details are
        /// shown only while an items description exists; otherwise the detail line is blanked.
        /// </summary>
        private void SavingCopyChangeProgressAsync()
        {
            _runningPublicationViewModel.CurrentProgress = _publicationProgressViewModel.ItensDescription;

            if (!string.IsNullOrEmpty(_runningPublicationViewModel.CurrentProgress))
            {
                _runningPublicationViewModel.CurrentRunning = $"{_publicationProgressViewModel.Description} - {_publicationProgressViewModel.SizeDescription}";
            }
            else
            {
                _runningPublicationViewModel.CurrentRunning = string.Empty;
            }
        }

        /// <summary>
        /// Shows the upload view model's description as the detail line and does not change the bar
        /// mode.
        /// </summary>
        private void PackingChangeProgressAsync()
        {
            _runningPublicationViewModel.CurrentRunning = _uploadProgressViewModel.Description;
            _runningPublicationViewModel.CurrentProgress = string.Empty;
        }

        /// <summary>
        /// The closing phase has no percentage, so only the Finalizing label remains, on an
        /// indeterminate bar.
        /// </summary>
        private void FinalizingChangeProgressAsync()
        {
            SetIndeterminateProgress(true);
            _runningPublicationViewModel.CurrentAction = _resourceManager.GetString(ePublicationSteps.Finalizing.ToString());
            _runningPublicationViewModel.CurrentRunning = string.Empty;
            _runningPublicationViewModel.CurrentProgress = string.Empty;
        }

        /// <summary>
        /// Unlike Checking, the percentage goes into CurrentRunning, for example "60%", and the
        /// counter stays blank. The label comes from the stored step.
        /// </summary>
        private void PreparingFilesChangeProgressAsync(int progressPercentage)
        {
            SetIndeterminateProgress(false);
            _runningPublicationViewModel.Progress = progressPercentage;
            _runningPublicationViewModel.CurrentAction = _resourceManager.GetString(_publicationProgressViewModel.PublicationStep.ToString());
            _runningPublicationViewModel.CurrentRunning = $"{progressPercentage}%";
            _runningPublicationViewModel.CurrentProgress = string.Empty;
        }

        /// <summary>
        /// Starting makes the bar indeterminate and shows only the upload view model's description.
        /// </summary>
        private void StartingChangeProgressAsync()
        {
            SetIndeterminateProgress(true);
            _runningPublicationViewModel.CurrentRunning = _uploadProgressViewModel.Description;
            _runningPublicationViewModel.CurrentProgress = string.Empty;
        }

        /// <summary>
        /// Temp-folder cleanup is reported as an indeterminate bar with just its label.
        /// </summary>
        private void CleanTempFolderChangeProgressAsync()
        {
            SetIndeterminateProgress(true);
            _runningPublicationViewModel.CurrentAction = _resourceManager.GetString(ePublicationSteps.CleanTempFolder.ToString());
            _runningPublicationViewModel.CurrentRunning = string.Empty;
            _runningPublicationViewModel.CurrentProgress = string.Empty;
        }

        /// <summary>
        /// Same as packing: the description goes in, the counter is cleared and the bar mode is
        /// unchanged.
        /// </summary>
        private void DownloadingComponentsChangeProgressAsync()
        {
            _runningPublicationViewModel.CurrentRunning = _uploadProgressViewModel.Description;
            _runningPublicationViewModel.CurrentProgress = string.Empty;
        }

        /// <summary>
        /// Updates text only, so Progress and IsIndeterminate keep what the previous step set. The
        /// detail line uses the Copy step's resource string as its label.
        /// </summary>
        private void CheckingUploadedFilesChangeProgressAsync(int progressPercentage)
        {
            _runningPublicationViewModel.CurrentRunning = $"{_resourceManager.GetString(ePublicationSteps.Copy.ToString())}, - {_publicationProgressViewModel.ItensDescription}";
            _runningPublicationViewModel.CurrentAction = string.Empty;
            _runningPublicationViewModel.CurrentProgress = $"{progressPercentage}%";
        }

        /// <summary>
        /// Same layout as PreparingFiles, but the label is always the ProcessingFiles resource.
        /// </summary>
        private void ProcessingFilesChangeProgressAsync(int progressPercentage)
        {
            SetIndeterminateProgress(false);
            _runningPublicationViewModel.Progress = progressPercentage;
            _runningPublicationViewModel.CurrentAction = _resourceManager.GetString(ePublicationSteps.ProcessingFiles.ToString());
            _runningPublicationViewModel.CurrentRunning = $"{progressPercentage}%";
            _runningPublicationViewModel.CurrentProgress = string.Empty;
        }

        /// <summary>
        /// Used by the step-only ChangeProgress: the label follows the reported step and the bar
        /// turns indeterminate.
        /// </summary>
        private void SetStep(ePublicationSteps publicationStep)
        {
            _runningPublicationViewModel.CurrentAction = _resourceManager.GetString(publicationStep.ToString());
            SetIndeterminateProgress(true);
        }

        /// <summary>
        /// Equivalent to assigning isIndeterminate straight to the view model. Every helper that
        /// changes the bar mode goes through here.
        /// </summary>
        private void SetIndeterminateProgress(bool isIndeterminate)
        {
            if (isIndeterminate)
            {
                _runningPublicationViewModel.IsIndeterminate = true;
            }
            else
            {
                _runningPublicationViewModel.IsIndeterminate = false;
            }
        }

        #endregion
    }
}
