/*
 * Decides whether an interrupted upload can be resumed. Execute reads ControlList.xml from the
 * component's folder under the publisher temp folder and checks that its BasePath folder still
 * exists. It then compares the number of files in that folder with the number of entries in the
 * list saved under the request id. If the two counts match, it opens a
 * ContinuePublicationViewModel in the modal store with all four list paths; otherwise it runs the
 * save-copy view model's LoadRunningPublicationProcessCommand. Any exception deletes
 * ControlList.xml and closes the modal instead.
 */
using Zentato.Publisher.Application.Abstractions.Factory;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Infraestructure.App;
using Zentato.Publisher.Model.Commom.Entities;
using Zentato.Publisher.Model.Commom.Enums;
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.ViewModels;
using Zentato.Publisher.Resources.PublisherResources;
using Zentato.Publisher.Stores;

using System;
using System.IO;

namespace Zentato.Publisher.Command
{
    internal class LoadContinuePublicationCommand : CommandBase
    {
        private readonly NavigationStore _navigationStore;
        private readonly ModalNavigationStore _modalNavigationStore;
        private readonly PublisherConfig _publisherConfig;
        /// <summary>
        /// Execute reaches this only through ?., so a null value here means the fallback navigation
        /// does not run.
        /// </summary>
        private readonly SaveCopyViewModel _saveCopyViewModel;
        private readonly IValidationService _validationService;
        private readonly IComponentsService _componentsService;
        private readonly ILogService _logService;
        private readonly IBackupService _backupService;
        private readonly IIOService _ioService;
        private readonly IStorageService _storageService;
        private readonly IPublicationProcessFactory _publicationProcessFactory;

        public LoadContinuePublicationCommand(NavigationStore navigationStore, ModalNavigationStore modalNavigationStore, PublisherConfig publisherConfig, SaveCopyViewModel saveCopyViewModel, IValidationService validationService, IComponentsService componentsService, ILogService logService, IBackupService backupService, IIOService iOService, IStorageService storageService, IPublicationProcessFactory publicationProcessFactory)
        {
            _navigationStore = navigationStore;
            _modalNavigationStore = modalNavigationStore;
            _publisherConfig = publisherConfig;
            _saveCopyViewModel = saveCopyViewModel;
            _validationService = validationService;
            _componentsService = componentsService;
            _logService = logService;
            _backupService = backupService;
            _ioService = iOService;
            _storageService = storageService;
            _publicationProcessFactory = publicationProcessFactory;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // Both paths are built before any file is checked; the loads below test for each
                // file themselves.
                string controlListPath = GetControlListPath();
                string contentControlListPath = GetContentControlListPath();

                // A missing ControlList.xml means there is nothing to resume, and control falls
                // through to the fallback call below.
                if (TryLoadComponentFilesList(controlListPath, out ComponentFilesList componentFilesList))
                {
                    string controlListFolder = componentFilesList.BasePath;

                    if (Directory.Exists(controlListFolder))
                    {
                        // The saved upload list is named by request id: RequestId 42, for example,
                        // gives TEMPPUBLISHERFOLDER\<component name>\42, next to ControlList.xml.
                        string controlListToUploadPath = Path.Combine(AppInfo.TEMPPUBLISHERFOLDER, _publisherConfig.Component.Name, componentFilesList.RequestId.ToString());
                        // This is an empty string when ContentControlList.xml is absent, and it is
                        // passed on to ContinuePublicationViewModel unchanged.
                        string contentControlListToUploadPath = GetContentControlListToUploadPath(contentControlListPath);

                        ComponentFilesList componentFilesListAux = _ioService.Load<ComponentFilesList>(controlListToUploadPath);

                        // The publication resumes only on an exact match: 12 files on disk and 12
                        // list entries continue, while 11 or 13 fall back. Directory.GetFiles
                        // counts only top-level files, not subfolders.
                        if (Directory.GetFiles(controlListFolder).Length == componentFilesListAux.ComponentFiles.Count)
                        {
                            ContinuePublication(componentFilesList, controlListPath, controlListToUploadPath, contentControlListPath, contentControlListToUploadPath);
                            return; // Return after successful continuation
                        }
                    }
                }

                // This runs whenever a check above fails: no control list, a missing base folder,
                // or a count mismatch.
                _saveCopyViewModel?.LoadRunningPublicationProcessCommand.Execute(null);
            }
            catch (Exception)
            {
                // Once ControlList.xml is removed, the next run finds no control list and goes
                // straight to the fallback path.
                DeleteTempFiles();

                _modalNavigationStore.Close();
            }
        }

        private string GetControlListPath()
        {
            return Path.Combine(AppInfo.TEMPPUBLISHERFOLDER, _publisherConfig.Component.Name, "ControlList.xml");
        }

        private string GetContentControlListPath()
        {
            return Path.Combine(AppInfo.TEMPPUBLISHERFOLDER, _publisherConfig.Component.Name, "ContentControlList.xml");
        }

        /// <summary>
        /// The result depends only on whether the file exists; the loaded content is not inspected
        /// before true is returned.
        /// </summary>
        private bool TryLoadComponentFilesList(string controlListPath, out ComponentFilesList componentFilesList)
        {
            componentFilesList = null;

            if (File.Exists(controlListPath))
            {
                componentFilesList = _ioService.Load<ComponentFilesList>(controlListPath);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The content control list is loaded only to read its RequestId, and the folder path is
        /// built the same way as the control list's upload path.
        /// </summary>
        private string GetContentControlListToUploadPath(string contentControlListPath)
        {
            if (File.Exists(contentControlListPath))
            {
                ComponentFilesList contentComponentFilesListAux = _ioService.Load<ComponentFilesList>(contentControlListPath);
                return Path.Combine(AppInfo.TEMPPUBLISHERFOLDER, _publisherConfig.Component.Name, contentComponentFilesListAux.RequestId.ToString());
            }

            return string.Empty;
        }

        private void ContinuePublication(ComponentFilesList componentFilesList, string controlListPath, string controlListToUploadPath, string contentControlListPath, string contentControlListToUploadPath)
        {
            // This opens a warning prompt with Continue and No buttons, and passes it the control
            // list and content control list locations, both current and upload.
            _modalNavigationStore.CurrentViewModel = new ContinuePublicationViewModel(
                _navigationStore,
                _modalNavigationStore,
                _publisherConfig,
                _validationService,
                _componentsService,
                _logService,
                _ioService,
                _backupService,
                _storageService,
                _publicationProcessFactory,
                PublisherResources.ContinuePublication,
                null,
                eMessageType.Warning,
                componentFilesList,
                controlListPath, controlListToUploadPath, contentControlListPath, contentControlListToUploadPath,
                PublisherResources.Continue,
                PublisherResources.No);
        }


        /// <summary>
        /// Only ControlList.xml is removed; ContentControlList.xml and the request-id lists are
        /// left in place.
        /// </summary>
        private void DeleteTempFiles()
        {
            string controlListPath = Path.Combine(AppInfo.TEMPPUBLISHERFOLDER, _publisherConfig.Component.Name, "ControlList.xml");

            if (File.Exists(controlListPath))
            {
                File.Delete(controlListPath);
            }
        }
    }
}
