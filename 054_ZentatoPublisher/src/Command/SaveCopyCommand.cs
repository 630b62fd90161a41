/*
 * Lets the user pick a folder for the save-copy step and stores it on the SaveCopyViewModel.
 * Execute opens a Windows Forms folder browser rooted at the desktop. A confirmed, non-empty
 * selection replaces FolderChose, while cancelling the dialog keeps the earlier value. Any
 * exception closes the current modal and opens an error message whose help section is hidden,
 * after ExceptionHandler has logged it.
 */
using Zentato.Publisher.Application.Exceptions;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Infraestructure.Helpers;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.Resources.PublisherResources;
using Zentato.Publisher.Stores;
using Zentato.Publisher.ViewModels;
using System;
using System.Windows.Forms;

namespace Zentato.Publisher.Command
{
    public class SaveCopyCommand : CommandBase
    {
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly SaveCopyViewModel _saveCopyViewModel;
        private readonly ILogService _logService;

        public SaveCopyCommand(ModalNavigationStore modalNavigationStore, SaveCopyViewModel saveCopyViewModel, ILogService logService)
        {
            _modalNavigationStore = modalNavigationStore;
            _saveCopyViewModel = saveCopyViewModel;
            _logService = logService;
        }

        public override void Execute(object parameter)
        {
            // With no view model there is nowhere to store the folder, so the dialog is not opened
            // at all.
            if (_saveCopyViewModel == null)
            {
                return;
            }
            try
            {
                ChooseDirectory();
            }
            catch (CustomException e)
            {
                // CustomException gets its own handler, but both handlers do the same thing: close
                // the modal, log through ExceptionHandler, then open the same error view with
                // "Hidden".
                _modalNavigationStore.Close();
                _modalNavigationStore.CurrentViewModel = new ErrorMessageViewModel(
                    _modalNavigationStore,
                    ExceptionHandler.HandleException(e, _logService),
                    "Zentato Publisher",
                    eMessageType.Error,
                    null,
                    null,
                    "Hidden",
                    null
                );
            }
            catch (Exception e)
            {
                _modalNavigationStore.Close();
                _modalNavigationStore.CurrentViewModel = new ErrorMessageViewModel(_modalNavigationStore,
                    ExceptionHandler.HandleException(e, _logService),
                "Zentato Publisher", eMessageType.Error, null, null, "Hidden", null);
            }
        }

        private void ChooseDirectory()
        {
            FolderBrowserDialog openDirectoryDialog = new FolderBrowserDialog()
            {
                Description = PublisherResources.ChooseAFolder,
                RootFolder = Environment.SpecialFolder.Desktop,
            };
            string path = string.Empty;

            // ShowDialog blocks until the user closes the dialog, and only an OK result yields a
            // path.
            if (openDirectoryDialog.ShowDialog() == DialogResult.OK)
            {
                path = openDirectoryDialog.SelectedPath;
            }

            // An empty path, as left by a cancelled dialog, keeps the previous FolderChose rather
            // than clearing it.
            if (!string.IsNullOrEmpty(path))
            {
                _saveCopyViewModel.FolderChose = path;
            }
        }
    }
}
