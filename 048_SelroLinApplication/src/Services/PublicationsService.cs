/*
 * Decides which publications a serial number should get, compares the installed files with the
 * server's file lists, and prepares the download and install steps. GetPublicationsPackageAsync
 * fetches the package items and prunes the local control list. GetPublicationsPackagesByProgramId
 * picks one program plus its compatible, highest-version components. GetComponentFilesListAsync
 * then downloads each component's file list, and CreateUpdaterListAsync or the package builders
 * compare those lists with what is installed, keyed by relative path and MD5. FinalizeAsync writes
 * the new update lists, the control list and an encrypted plugins control file into the temp
 * product folder and stores the copy parameters in UpdateConfig. The progress info, the
 * _totalItems counter, the _hasAnyNewFile flag and the _updatePackages list are held on the
 * instance and shared by these steps.
 */
using Dasync.Collections;
using Polly;
using Symeza.Cryptography;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Exceptions;
using SelroLin.Application.Exceptions.Errors;
using SelroLin.Application.Extensions;
using SelroLin.Application.Resources;
using SelroLin.Data.Abstractions.Managers;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.ComponentTypes.DTOs;
using SelroLin.Model.Components.Entities;
using SelroLin.Model.Components.Enums;
using SelroLin.Model.Download.Entities;
using SelroLin.Model.Exceptions.ValidationErrors;
using SelroLin.Model.Plugins.Entities;
using SelroLin.Model.Progress;
using SelroLin.Model.PublicationPackageItems.DTOs.Responses;
using SelroLin.Model.Publications.Entities;
using SelroLin.Model.Server.DTOs;
using SelroLin.Model.Server.Entities;
using SelroLin.Model.Updates.Entities;
using SelroLin.Model.Updates.Enums;
using SelroLin.Security.Providers;
using SymeZa.MD5;
using Serilog;
using Serilog.Context;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SelroLin.Application.Services
{
    internal sealed class PublicationsService : IPublicationsService
    {
        private readonly UpdateConfig _updateConfig;

        private readonly IPublicationsRepository _publicationsRepository;

        private readonly IProductsRepository _productsRepository;

        private readonly ISasRepository _sasRepository;

        private readonly IAzureManager _azureManager;

        private readonly IIOService _ioService;

        private readonly IDownloadService _downloadService;

        private readonly SasTokenProvider _sasTokenProvider;

        /// <summary>
        /// Relative path that GetZentatoVersionFile looks for in the application base directory and
        /// then in each parent directory.
        /// </summary>
        private const string PROMOBVERSIONFILEPATH = "Program\\bin\\zentato.version";

        /// <summary>
        /// Blob container name given to the SasTokenProvider, so every SAS token issued here is
        /// scoped to this container.
        /// </summary>
        private const string PUBLICATIONSCONTAINER = "publicationslist";

        /// <summary>
        /// File name of the merged control list that SaveNewUpdateLists writes under
        /// _controlListFolder in the temp product path.
        /// </summary>
        private const string UPDATECONTROLLISTFILE = "updateControlList.list";

        /// <summary>
        /// Folder and file name of the plugins control file, relative to the temp product path when
        /// written and to the install path when copied.
        /// </summary>
        private const string _pluginsControlFolder = "Program\\Plugins";

        private const string _pluginsControlFileName = "pluginsControl.data";

        /// <summary>
        /// Folder, relative to the temp product path, that receives each component's update list in
        /// SaveNewUpdateLists.
        /// </summary>
        private const string _updateListFolder = "Program\\bin\\Update\\UpdateLists";

        private const string _programBinFolder = "Program\\bin\\";

        private const string _controlListFolder = "Program\\bin\\Update";

        private const string _systemFolder = "System";

        /// <summary>
        /// Set to false at the start of GetUpdaterComponentFilesAsync and set to true when any file
        /// is missing or has a different hash. CreateUpdaterListAsync reads it right after that
        /// call returns.
        /// </summary>
        private bool _hasAnyNewFile;

        /// <summary>
        /// Set to true in CreateUpdaterListAsync when a component has at least one new or changed
        /// file.
        /// </summary>
        private bool _hasUpdate;

        private bool _cancelledByUser;

        /// <summary>
        /// Total used for progress reporting. GetComponentFilesListAsync adds to it atomically, and
        /// GetPackageDownloadUpdateAsync replaces it with the count of files to download, with a
        /// minimum of 1.
        /// </summary>
        private int _totalItems;

        /// <summary>
        /// Cached program publication id. Zero means none has been chosen yet, and
        /// SetCurrentProgramPublicationId computes a default only in that case.
        /// </summary>
        private int _currentSelectecProgramId;

        private UpdatePackage _updatePackage;

        private Exception _downloadAsyncException;

        /// <summary>
        /// Created once per service instance. The parallel loops check it before and during their
        /// work.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Optional callback. It receives the shared _updaterListProgressInfo after each progress
        /// step and is invoked with the null-conditional operator, so leaving it unset is allowed.
        /// </summary>
        public Action<UpdaterListProgressInfo> ReportProgressAction { get; private set; }

        /// <summary>
        /// Collects one UpdatePackage per component in GetPackageDownloadUpdateAsync. The parallel
        /// workers add to it under a lock on the list itself.
        /// </summary>
        private List<UpdatePackage> _updatePackages = new List<UpdatePackage>();

        /// <summary>
        /// Single progress object shared by every step. Its current item, totals and step are reset
        /// by the methods that start a new phase.
        /// </summary>
        private UpdaterListProgressInfo _updaterListProgressInfo = new UpdaterListProgressInfo(0);

        /// <summary>
        /// Extensions whose installed copies may be stored in an encoded form. For these files,
        /// IsEncrypted is checked and the hash is taken from the previous update list instead of
        /// being computed.
        /// </summary>
        public string[] FILEEXTENSIONSTODECRYPT = [".group", ".entity", ".material", ".model"];

        /// <summary>
        /// Base URL for file downloads. The appSettings key "storageUri" is used when present, and
        /// the internal default otherwise.
        /// </summary>
        private static string StorageUri => System.Configuration.ConfigurationManager.AppSettings["storageUri"] ?? Data.Abstractions.Defaults.SelroLinInternalDefault.StorageUri;

        /// <summary>
        /// Receives all collaborators by injection. Only the cancellation source and the SAS token
        /// provider are created here.
        /// </summary>
        public PublicationsService(IPublicationsRepository publicationsRepository, IProductsRepository productsRepository, IIOService iOService, IDownloadService downloadService, UpdateConfig updateConfig, ISasRepository sasRepository, IAzureManager azureManager)
        {
            _publicationsRepository = publicationsRepository;
            _productsRepository = productsRepository;
            _ioService = iOService;
            _downloadService = downloadService;
            _updateConfig = updateConfig;
            _sasRepository = sasRepository;
            _azureManager = azureManager;
            _cancellationTokenSource = new CancellationTokenSource();

            // Reads SAS tokens through the SAS repository for the publications container, using
            // the update configuration.
            _sasTokenProvider = new SasTokenProvider(_sasRepository, _updateConfig, PUBLICATIONSCONTAINER);
        }

        /// <summary>
        /// Stores the progress callback that later progress steps invoke.
        /// </summary>
        public void SetReportProgressAction(Action<UpdaterListProgressInfo> action)
        {
            ReportProgressAction = action;
        }

        /// <summary>
        /// Does the same as SetReportProgressAction. It runs synchronously despite its name.
        /// </summary>
        public void SetReportProgressActionAsync(Action<UpdaterListProgressInfo> action)
        {
            ReportProgressAction = action;
        }

        /// <summary>
        /// Sends one Updates record per component in the local control list, carrying the serial
        /// number, component id, version, account id and library id. Every error is logged and
        /// swallowed, so callers never see a failure from this method.
        /// </summary>
        public async Task PostUpdatesAsync()
        {
            try
            {
                // With no configured control list path or no file on disk, there is nothing
                // installed to report.
                if (string.IsNullOrEmpty(_updateConfig.UpdateControlListFile))
                {
                    return;
                }

                if (!File.Exists(_updateConfig.UpdateControlListFile))
                {
                    return;
                }

                UpdateControlList updateFilesLists = _ioService.Load<UpdateControlList>(_updateConfig.UpdateControlListFile);

                // A control list that failed to deserialize or holds no components also ends the
                // call without contacting the server.
                if (updateFilesLists is null || updateFilesLists.ComponentControl is null || !updateFilesLists.ComponentControl.Any())
                {
                    return;
                }

                List<Model.Updates.Entities.Updates> updates = new List<Model.Updates.Entities.Updates>();

                foreach (ComponentControl componentControl in updateFilesLists.ComponentControl)
                {
                    // The account id is read from IdentityProvider for every record, so all
                    // records in one call carry the same account.
                    Model.Updates.Entities.Updates update = new Model.Updates.Entities.Updates(_updateConfig.SerialNumber, componentControl.ComponentId, componentControl.Version, IdentityProvider.GetAccountId(), componentControl.LibraryId);
                    updates.Add(update);
                }

                await _publicationsRepository.PostUpdatesAsync(updates);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error posting updates");
            }
        }

        /// <summary>
        /// Completes an update after the downloads. The order matters: archives in the temp folder
        /// are extracted first, then the new update lists and the control list are saved, then the
        /// plugins control file is written. Only after that are copy parameters built for all of
        /// them and stored in UpdateConfig.
        /// </summary>
        public async Task FinalizeAsync(List<UpdatePackage> updatePackage, List<ComponentFilesList> componentFilesList)
        {
            // Extracts in place, with source and target both set to the temp path. The copy
            // parameters built later point at the extracted names rather than the downloaded
            // archives.
            _ioService.ExtractAllFiles(_updateConfig.ProductTempPath, _updateConfig.ProductTempPath);

            // Exceptions from SaveNewUpdateLists propagate unwrapped. Only the plugins step below
            // is wrapped in CustomException.
            Dictionary<string, string> listPaths = await SaveNewUpdateLists(componentFilesList);

            // Nullable so that CreateOutdatedFilesFile can tell when a plugins control path
            // exists. Because any failure above is rethrown, it always holds a value when
            // execution reaches the next step.
            KeyValuePair<string, string>? pluginsControlPath = null;
            try
            {
                KeyValuePair<string, string> path = await CreatePluginsControlAsync();
                pluginsControlPath = path;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error finalizing updates");
                throw new CustomException<UpdateErrors>(UpdateErrors.ErrorFinalizingUpdate, ex);
            }

            InstallationData installationData = CreateOutdatedFilesFile(updatePackage, componentFilesList, listPaths, pluginsControlPath);

            _updateConfig.SetInstallationData(installationData);
        }

        /// <summary>
        /// Builds one copy parameter, from the temp folder to the install or system folder, for
        /// each downloaded item, each saved update list and the plugins control file.
        /// InstallationData is rooted at the program bin folder and the System folder under the
        /// installed product path.
        /// </summary>
        private InstallationData CreateOutdatedFilesFile(List<UpdatePackage> updatePackages, List<ComponentFilesList> componentFilesLists, Dictionary<string, string> listPaths, KeyValuePair<string, string>? pluginsControlPath)
        {
            InstallationData installationData = new InstallationData(Path.Combine(_updateConfig.InstalledProductPath.FullName, _programBinFolder), Path.Combine(_updateConfig.InstalledProductPath.FullName, _systemFolder));

            List<InstallationParameter> parameters = new List<InstallationParameter>();

            foreach (UpdatePackage updatePackage in updatePackages)
            {
                foreach (DownloadItem item in updatePackage.AllItems)
                {
                    // Download item names are the zipped names, so the last four characters are
                    // dropped to reach the extracted file. For example, a name such as "a.dll.zip"
                    // becomes "a.dll". A name shorter than four characters makes Remove throw
                    // ArgumentOutOfRangeException.
                    string itemName = item.Name
                        .Remove(item.Name.Length - 4);

                    // Server paths use forward slashes and are switched to backslashes before they
                    // are combined with the local folders.
                    string relativeFilePath = Path.Combine(item.RelativePath.Replace("/", "\\"), itemName);

                    // First throws InvalidOperationException if no component file list has this
                    // package's publication id. The component type decides whether the file goes
                    // to the system path or the product path.
                    string componentType = componentFilesLists.First(c => c.PublicationId == updatePackage.ComponentPublicationId).ComponentType;

                    InstallationParameter copyParameter = CreateCopyParameter(_updateConfig.ProductTempPath, relativeFilePath, componentType);

                    parameters.Add(copyParameter);
                }
            }

            // Each entry maps a list file name to its relative folder, as returned by
            // SaveNewUpdateLists, and is always installed as a Program-type file.
            foreach (KeyValuePair<string, string> listPath in listPaths)
            {
                string relativePath = Path.Combine(listPath.Value, listPath.Key);
                InstallationParameter copyParameter = CreateCopyParameter(_updateConfig.ProductTempPath, relativePath, eComponentType.Program.ToString());

                parameters.Add(copyParameter);
            }
            // The plugins control file is added only when no copy parameter already has the same
            // temp source path. The comparison ignores case, so a downloaded copy of that file is
            // not copied twice.
            if (pluginsControlPath != null)
            {
                string tempPluginControlPath = Path.Combine(_updateConfig.ProductTempPath, _pluginsControlFolder, _pluginsControlFileName);
                if (!parameters.Exists(p => p.Source.Equals(tempPluginControlPath, StringComparison.OrdinalIgnoreCase)))
                {
                    string relativePath = Path.Combine(pluginsControlPath.Value.Value, pluginsControlPath.Value.Key);
                    InstallationParameter copyParameter = CreateCopyParameter(_updateConfig.ProductTempPath, relativePath, eComponentType.Program.ToString());
                    parameters.Add(copyParameter);
                }
            }

            installationData.Parameters = parameters;
            return installationData;
        }

        /// <summary>
        /// Chooses the destination root by component type. External, SystemType and SystemProduct
        /// components go to SystemPath, and every other type goes to the installed product path.
        /// The comparison is made on the enum names as strings. Each parameter starts with copied
        /// set to false.
        /// </summary>
        private InstallationParameter CreateCopyParameter(string tempFolder, string relativePath, string componentType)
        {
            string destinationPath = _updateConfig.InstalledProductPath.FullName;

            if (componentType.Equals(eComponentType.External.ToString()) ||
                componentType.Equals(eComponentType.SystemType.ToString()) ||
                componentType.Equals(eComponentType.SystemProduct.ToString()))
            {
                destinationPath = _updateConfig.SystemPath;
            }

            return new InstallationParameter(
                source: CombineWithinBase(tempFolder, relativePath),
                destination: CombineWithinBase(destinationPath, relativePath),
                copied: false
            );
        }

        /// <summary>
        /// Joins a relative path to a base and throws InvalidOperationException when the result
        /// resolves outside the base. The base is normalized with exactly one trailing separator,
        /// so "C:\P" does not match "C:\Pother\x". For example, base "C:\P" with "..\x" resolves to
        /// "C:\x", which does not start with "C:\P\", so the call throws. An empty or null base is
        /// checked against the current directory.
        /// </summary>
        private static string CombineWithinBase(string basePath, string relativePath)
        {
            string baseFullPath = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string combinedPath = Path.Combine(basePath ?? string.Empty, relativePath);

            if (!Path.GetFullPath(combinedPath).StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException($"The path '{relativePath}' is outside of '{basePath}'.");
            }

            // The returned path keeps the original form from Path.Combine, not the full path used
            // for the check.
            return combinedPath;
        }

        /// <summary>
        /// Writes the encrypted plugins control file into the temp product folder. The file holds
        /// the system id and the UseRightErpCode of every system plugin for the product, or an
        /// empty list when there are none. The call returns the file name and folder in the same
        /// key/value form as the update list paths.
        /// </summary>
        private async Task<KeyValuePair<string, string>> CreatePluginsControlAsync()
        {
            List<string> pluginsProductKeys = new List<string>();
            List<SystemPlugin> plugins = await _publicationsRepository.GetSystemPluginsAsync(_updateConfig.Product.Id);
            if (plugins != null && plugins.Count() > 0)
            {
                pluginsProductKeys = plugins.Select(p => p.UseRightErpCode).ToList();
            }
            PluginControl pluginControl = new PluginControl(_updateConfig.SystemId, pluginsProductKeys);

            string originalPluginControlPath = Path.Combine(_updateConfig.ProductTempPath, _pluginsControlFolder, _pluginsControlFileName);
            // Any existing file is removed first, so the new encrypted content replaces it rather
            // than being added to an old file.
            if (File.Exists(originalPluginControlPath))
            {
                File.Delete(originalPluginControlPath);
            }
            // The control text is written encrypted through Cryptographer, so the same key is
            // needed to read the file back.
            Cryptographer cryptographer = new Cryptographer("PLUGINS_PASSWORD_PLACEHOLDER");
            cryptographer.WriteEncryptedFile(pluginControl.ConvertToString(), originalPluginControlPath);

            return new KeyValuePair<string, string>(_pluginsControlFileName, _pluginsControlFolder);
        }

        /// <summary>
        /// For each server file list that has a matching user publication, saves an UpdateFilesList
        /// under the temp update list folder. It also updates or adds the component's entry in the
        /// installed control list, then saves the merged control list under the temp control
        /// folder. It returns each saved file name mapped to its relative folder, for use in the
        /// copy parameters.
        /// </summary>
        private async Task<Dictionary<string, string>> SaveNewUpdateLists(List<ComponentFilesList> componentFilesList)
        {
            Dictionary<string, string> listPaths = new Dictionary<string, string>();

            List<PublicationPackageItem> userPublications = _updateConfig.CurrentPublicationsPackageItems.ToList();
            if (userPublications == null) { throw new Exception(); }

            // The control list is loaded from the installed location, so entries for components
            // not in this update are kept in the merged copy.
            UpdateControlList updateControlList = _ioService.Load<UpdateControlList>(_updateConfig.UpdateControlListFile);

            List<UpdateFilesList> updaterControlFilesList = new List<UpdateFilesList>();

            foreach (ComponentFilesList componentFileList in componentFilesList)
            {
                // A file list whose publication id matches no current package item gives null and
                // is skipped.
                UpdateFilesList updaterControlFile = BuildUpdaterControlFiles(componentFileList, userPublications.FirstOrDefault(p => p.PublicationId == componentFileList.PublicationId));
                if (updaterControlFile != null)
                {
                    updaterControlFilesList.Add(updaterControlFile);
                }
            }

            foreach (UpdateFilesList updaterControlFile in updaterControlFilesList)
            {
                int publicationId = updaterControlFile.PublicationId;
                int componentId = updaterControlFile.ComponentId;
                string library = _updateConfig.Library;
                // One repository call is made per component to get its type name. An error
                // response surfaces as CustomException.
                string componentType = await GetComponentTypeAsync(updaterControlFile.ComponentId);
                string componentName = updaterControlFile.ComponentName;
                string version = updaterControlFile.Version;
                DateTime? date = DateTime.Now;

                ComponentControl componentControl = new ComponentControl(publicationId, componentId, library,
                                                    componentType, componentName, version, date);

                string updateListPath = Path.Combine(_updateConfig.ProductTempPath, _updateListFolder);
                if (!Directory.Exists(updateListPath)) { Directory.CreateDirectory(updateListPath); }

                // Each list is saved under the name the control entry derives from itself. That
                // same name is used as the dictionary key below.
                _ioService.Save(updaterControlFile, Path.Combine(updateListPath, componentControl.GetListName()));

                // Matching is by component id. An existing entry is updated in place with the new
                // publication, version and date, and otherwise a new entry is appended.
                ComponentControl oldComponentControl = updateControlList.ComponentControl.FirstOrDefault(c => c.ComponentId == componentControl.ComponentId);
                if (oldComponentControl == null)
                {
                    updateControlList.ComponentControl.Add(componentControl);
                }
                else
                {
                    oldComponentControl.PublicationId = updaterControlFile.PublicationId;
                    oldComponentControl.Version = updaterControlFile.Version;
                    oldComponentControl.Date = DateTime.Now;
                    oldComponentControl.GetUpdateDate();
                }
                // Dictionary.Add throws ArgumentException if two components produce the same list
                // name.
                listPaths.Add(componentControl.GetListName(), _updateListFolder);
            }

            string updateListControlPath = Path.Combine(_updateConfig.ProductTempPath, _controlListFolder);
            if (!Directory.Exists(updateListControlPath)) { Directory.CreateDirectory(updateListControlPath); }

            _ioService.Save(updateControlList, Path.Combine(updateListControlPath, UPDATECONTROLLISTFILE));
            listPaths.Add(UPDATECONTROLLISTFILE, _controlListFolder);
            return listPaths;
        }

        /// <summary>
        /// Asks the repository for the component's type and returns the enum name as text. Any
        /// error value in the response becomes CustomException with UnknownError, with the error
        /// value as the inner exception's message.
        /// </summary>
        public async Task<string> GetComponentTypeAsync(int componentId)
        {
            ComponentTypeGetResponse response = await _publicationsRepository.GetComponentTypeAsync(componentId, _updateConfig.SerialNumber);

            if (response.ComponentTypeErrors is not null)
            {
                throw new CustomException<ComponentTypeErrors>(ComponentTypeErrors.UnknownError, new Exception(response.ComponentTypeErrors.Value.ToString()));
            }

            ComponentType componentType = new ComponentType(response.ComponentType);

            return componentType?.EComponentType.ToString() ?? eComponentType.Program.ToString();
        }

        /// <summary>
        /// Returns null when either argument is null. Otherwise the component id, name, publication
        /// id and version come from the package item, and the file entries come from the server
        /// list, copying MD5, name and relative path for each file.
        /// </summary>
        private UpdateFilesList BuildUpdaterControlFiles(ComponentFilesList componentFilesList, PublicationPackageItem publicationPackageItem)
        {
            if (componentFilesList is null || publicationPackageItem is null)
            {
                return null;
            }

            UpdateFilesList updaterControlFilesList = new UpdateFilesList(
                componentId: publicationPackageItem.ComponentId,
                componentName: publicationPackageItem.ComponentName,
                publicationId: publicationPackageItem.PublicationId,
                version: publicationPackageItem.PublicationVersion
            );

            foreach (ComponentFile componentFile in componentFilesList.ComponentFiles)
            {
                UpdateComponentFile updaterComponentFile = new UpdateComponentFile(
                    md5: componentFile.MD5,
                    name: componentFile.Name,
                    relativePath: componentFile.RelativePath

                );
                updaterControlFilesList.ComponentFiles.Add(updaterComponentFile);
            }

            return updaterControlFilesList;
        }

        /// <summary>
        /// Builds one download package per current package item by comparing the server file list
        /// with the installed update list. It then stores all packages in UpdateConfig and sets
        /// _totalItems to the number of files to download.
        /// </summary>
        public async Task GetPackageDownloadUpdateAsync()
        {
            int filesToDownloadCount = 0;

            // Up to 35 items run at once; the shared list and counter are updated under a lock.
            await _updateConfig.CurrentPublicationsPackageItems.ParallelForEachAsync(async publicationPackageItem =>
            {
                string componentId = publicationPackageItem.ComponentId.ToString();

                // Only External components have their list name prefixed with the library here.
                // For example, library "L" and component 42 give "L_42".
                if (publicationPackageItem.eComponentType.Equals(eComponentType.External))
                {
                    componentId = _updateConfig.Library + "_" + componentId;
                }

                string listPath = Path.Combine(_updateConfig.UpdateControlListsPath, componentId);

                UpdateFilesList updaterControlFilesList = new UpdateFilesList();

                // A missing list leaves an UpdateFilesList with no files, which makes
                // InitializePackageDownloadUpdateAsync treat every updatable file as new.
                if (File.Exists(listPath))
                {
                    updaterControlFilesList = _ioService.Load<UpdateFilesList>(listPath);
                }

                ComponentFilesList componentFilesList = _updateConfig.ComponentFilesLists.FirstOrDefault(c => c.ComponentId == publicationPackageItem.ComponentId);
                // Components without a downloaded server file list get no package.
                if (componentFilesList is null) { return; }

                var updatePackage = InitializePackageDownloadUpdateAsync(componentFilesList, updaterControlFilesList, publicationPackageItem);
                lock (_updatePackages)
                {
                    _updatePackages.Add(updatePackage);
                    filesToDownloadCount += updatePackage.TotalFilesCount;
                }
                // Checking after the add only ends this worker's lambda. The package has already
                // been recorded.
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }
            }, 35);

            // Zero files to download becomes 1, so a total of 0 never reaches the progress info.
            _totalItems = filesToDownloadCount > 0 ? filesToDownloadCount : 1;

            // Packages are appended to the field list, so entries from an earlier call on the same
            // instance remain in it.
            _updateConfig.SetUpdatePackage(_updatePackages);
        }

        /// <summary>
        /// Fetches the package items for a serial number. An error value in the response is thrown
        /// as CustomException with that error code, and an empty response gives an empty list.
        /// </summary>
        public async Task<List<PublicationPackageItem>> GetPublicationPackageItemsAsync(string serialNumber)
        {
            PublicationPackageItemsGetResponse response = await _publicationsRepository.GetPublicationPackageItemsAsync(serialNumber);

            if (response.PublicationPackageItemsErrors is not null)
            {
                throw new CustomException<PublicationPackageItemsErrors>((PublicationPackageItemsErrors)response.PublicationPackageItemsErrors, new Exception(response.PublicationPackageItemsErrors.ToString()));
            }

            List<PublicationPackageItem> publications = response.PublicationPackageItemGetResponse.Select(p => new PublicationPackageItem(p)).ToList();

            if (publications is null || publications.Count == 0)
            {
                return new List<PublicationPackageItem>();
            }

            return publications;
        }

        /// <summary>
        /// Removes from the local control list every component that no longer appears in the given
        /// package items, matched by component id, and deletes each removed component's update list
        /// file. A missing or unreadable control list leaves everything untouched.
        /// </summary>
        public void RemoveIncorrectComponentsList(List<PublicationPackageItem> publicationPackageItems)
        {
            if (!File.Exists(_updateConfig.UpdateControlListFile))
            {
                return;
            }

            UpdateControlList controlList = new UpdateControlList();

            try
            {
                controlList = _ioService.Load<UpdateControlList>(_updateConfig.UpdateControlListFile);
            }
            catch
            {
                return;
            }

            if (controlList.ComponentControl is null)
            {
                return;
            }

            List<ComponentControl> componentsControlToRemove = new();

            foreach (ComponentControl componentControl in controlList.ComponentControl)
            {
                // Components still offered by the server are kept.
                if (publicationPackageItems.Any(p => p.ComponentId.Equals(componentControl.ComponentId)))
                {
                    continue;
                }

                componentsControlToRemove.Add(componentControl);

                string listPath = Path.Combine(_updateConfig.UpdateControlListsPath, componentControl.GetListName());

                if (!File.Exists(listPath))
                {
                    // A missing or locked list file is skipped; the entry is still removed from
                    // the control list.
                    continue;
                }

                try
                {
                    File.Delete(listPath);
                }
                catch
                {
                    continue;
                }
            }


            // Removal happens after the loop because changing a List while enumerating it with
            // foreach throws InvalidOperationException.
            componentsControlToRemove.ForEach(c => controlList.ComponentControl.Remove(c));

            // The control list is saved even when nothing was removed.
            _ioService.Save<UpdateControlList>(controlList, _updateConfig.UpdateControlListFile);
        }

        /// <summary>
        /// Returns the cached program publication id, computing a default on first use. A default
        /// of 0, meaning no program item was found, is not cached, so the next call tries again.
        /// </summary>
        public int SetCurrentProgramPublicationId(List<PublicationPackageItem> publicationPackageItems)
        {
            if (_currentSelectecProgramId == 0)
            {
                _currentSelectecProgramId = GetDefaultProgramPublicationId(publicationPackageItems);
            }

            return _currentSelectecProgramId;
        }



        /// <summary>
        /// Selects the publications to install for one program. It throws a plain Exception when
        /// more than one External or more than one System item remains. Hidden items are dropped
        /// only when no item is visible, so if every item is hidden the result is empty. Program
        /// items other than the selected publication are then removed.
        /// </summary>
        public List<PublicationPackageItem> GetPublicationsPackagesByProgramId(List<PublicationPackageItem> publicationPackageItems, int programPublicationId)
        {
            List<PublicationPackageItem> userPackageItems = GetPublicationsBySelectedProgram(publicationPackageItems, programPublicationId);

            //busca e faz o controle de exceção para caso possa existir mais de uma publicação por tipo, ex.: más de um sistema.
            if (userPackageItems.Where(p => p.eComponentType.Equals(eComponentType.External)).Count() > 1
                || userPackageItems.Where(p => p.eComponentType.Equals(eComponentType.System)).Count() > 1)
            {
                throw new Exception();
            }

            if (userPackageItems.All(p => !p.IsVisibleOnUI))
            {
                userPackageItems.RemoveAll(p => !p.IsVisibleOnUI);
            }

            // Program items are kept only when their publication id matches the selection.
            // Non-program items are not affected by this filter.
            userPackageItems.RemoveAll(p => p.eComponentType.Equals(eComponentType.Program) && !(p.PublicationId == programPublicationId));

            return userPackageItems;
        }

        /// <summary>
        /// Returns true only when the control list exists and loads, and every component it names
        /// has an update list file that exists, loads and holds at least one file. A control list
        /// with an empty component list returns true, because the loop never runs.
        /// </summary>
        public bool HasUpdateList()
        {
            if (!File.Exists(_updateConfig.UpdateControlListFile))
            {
                return false;
            }

            UpdateControlList controlList = new UpdateControlList();

            try
            {
                controlList = _ioService.Load<UpdateControlList>(_updateConfig.UpdateControlListFile);
            }
            catch (Exception)
            {
                // A control list that cannot be loaded causes the whole update lists directory to
                // be deleted before returning false.
                _ioService.DeleteDirectory(_updateConfig.UpdateControlListsPath);
                return false;
            }

            if (controlList.ComponentControl is null)
            {
                return false;
            }

            foreach (ComponentControl componentControl in controlList.ComponentControl)
            {
                string listPath = Path.Combine(_updateConfig.UpdateControlListsPath, componentControl.GetListName());
                UpdateFilesList updaterControlFilesList = new UpdateFilesList();

                if (!File.Exists(listPath))
                {
                    return false;
                }

                try
                {
                    updaterControlFilesList = _ioService.Load<UpdateFilesList>(listPath);
                }
                catch
                {
                    return false;
                }

                if (updaterControlFilesList.ComponentFiles is null ||
                    updaterControlFilesList.ComponentFiles.Count <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the current package items that satisfy the given item's compatibilities,
        /// matching on component id or on component type. A compatibility is skipped when the
        /// newest installed matching component, by Date, has no version or a version at least the
        /// required one. The same package item can appear more than once when several
        /// compatibilities match it.
        /// </summary>
        public List<PublicationPackageItem> GetCompatibilities(PublicationPackageItem publicationPackageItem)
        {
            List<PublicationPackageItem> compatibilities = new List<PublicationPackageItem>();

            List<ComponentControl> installedComponents = LoadComponentsControl();

            List<PublicationCompatibility> compatibles = publicationPackageItem.Compatibilities;

            if (compatibles == null)
            {
                return compatibilities;
            }

            foreach (var compatibility in compatibles)
            {
                IEnumerable<PublicationPackageItem> packageItems = _updateConfig.CurrentPublicationsPackageItems.Where(p => p.ComponentId == compatibility.CompatibleComponentId
                                                        || (compatibility.CompatibleComponentTypeId.HasValue && p.eComponentType == (eComponentType)compatibility.CompatibleComponentTypeId));

                //caso não exista nenhum componente compatível nulo
                if (packageItems is null) { continue; }

                if (installedComponents != null)
                {
                    // The && binds tighter than ||, so a type match applies only when
                    // CompatibleComponentTypeId has a value.
                    ComponentControl installedComponent = installedComponents.Where(u => u.ComponentId == compatibility.CompatibleComponentId
                                                        || compatibility.CompatibleComponentTypeId.HasValue && u.ComponentType.Equals(((eComponentType)compatibility.CompatibleComponentTypeId).ToString(), StringComparison.OrdinalIgnoreCase))
                                                        .OrderByDescending(u => u.Date)
                                                        .FirstOrDefault();

                    // For example, an installed version "3.2" against a required "3.0" compares as
                    // 0 or more, so nothing is added for this compatibility.
                    if (installedComponent is not null && (installedComponent.Version is null || installedComponent.Version.CompareVersion(compatibility.CompatibilityVersion) >= 0))
                    {
                        continue;
                    }
                }

                compatibilities.AddRange(collection: packageItems);
            }

            return compatibilities;
        }

        /// <summary>
        /// Returns fresh ComponentControl copies of the entries in the local control list. It
        /// returns null when the file is missing, unreadable or has no entries. An unreadable file
        /// is handed to DeleteIncorrectUpdateLists before returning.
        /// </summary>
        public List<ComponentControl> LoadComponentsControl()
        {
            if (!File.Exists(_updateConfig.UpdateControlListFile))
            {
                return null;
            }

            UpdateControlList controlList = new UpdateControlList();
            try
            {
                controlList = _ioService.Load<UpdateControlList>(_updateConfig.UpdateControlListFile);
            }
            catch
            {
                _ioService.DeleteIncorrectUpdateLists(_updateConfig.UpdateControlListFile);
                return null;
            }

            if (controlList.ComponentControl is null || controlList.ComponentControl.Count == 0)
            {
                return null;
            }

            List<ComponentControl> componentsControl = new List<ComponentControl>();

            controlList.ComponentControl.ForEach(c =>
            {
                componentsControl.Add(new ComponentControl(c.ComponentId, c.PublicationId, c.ComponentName,
                                                 c.ComponentType, c.LibraryId, c.Version, c.UpdateDate));
            });

            return componentsControl;
        }

        /// <summary>
        /// Walks up from the application base directory until the relative version file path
        /// exists, and returns the first match. The file must exist in the base directory or one of
        /// its ancestors, because the loop has no other exit.
        /// </summary>
        private string GetZentatoVersionFile()
        {
            DirectoryInfo rootDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

            string filePath = string.Empty;
            while (true)
            {
                string searchFilePath = Path.Combine(rootDirectory.FullName, PROMOBVERSIONFILEPATH);
                if (File.Exists(searchFilePath))
                {
                    filePath = searchFilePath;
                    break;
                }

                rootDirectory = rootDirectory.Parent;
            }

            return filePath;
        }

        /// <summary>
        /// Obtém os pacotes de publicações a serem instalados na máquina, baseado na publicação programa selecionada.
        /// </summary>
        private List<PublicationPackageItem> GetPublicationsBySelectedProgram(List<PublicationPackageItem> publicationPackageItems, int selectedProgramPublicationId = 0)
        {
            //Obtém o programa que será instalado de acordo com a seleção do cliente, caso já exista a instalação no computador.
            PublicationPackageItem programPublication = GetBestProgramPublicationPackageItem(publicationPackageItems, selectedProgramPublicationId);

            // A plain Exception is thrown when the list has no Program-type item and the selected
            // id matches nothing.
            if (programPublication is null) { throw new Exception(); }

            //Obtém todos os pacotes que não seja do programa.
            List<PublicationPackageItem> componentPublications = GetNotProgramPublicationPackageItems(publicationPackageItems);

            //Obtém os pacotes compatíveis com o programa que será instalado.
            componentPublications = GetCompatiblesPublications(componentPublications, programPublication);

            //Obtém a lista de componentes que podem ser instalados.
            List<int> componentIds = componentPublications.Select(c => c.ComponentId).Distinct().ToList();

            ///Obtém as publicações com os maiores números de versões.
            List<PublicationPackageItem> bestPublications = SelectBestPublications(componentIds, componentPublications);

            //Elimina as publicações incompatíveis das publicações selecionadas.
            RemoveIncompatiblePublications(programPublication, bestPublications);

            //Obtém todas as publicações de programas..
            List<PublicationPackageItem> resultPublications = GetProgramPublicationsPackageItems(publicationPackageItems);

            // The result holds every Program publication, not only the selected one, followed by
            // the chosen components. GetPublicationsPackagesByProgramId filters the programs
            // later.
            resultPublications.AddRange(bestPublications);

            return resultPublications;
        }

        public List<PublicationPackageItem> GetProgramPublicationsPackageItems(List<PublicationPackageItem> publicationsPackageItems)
        {
            return publicationsPackageItems.Where(p => p.eComponentType.Equals(eComponentType.Program)).ToList();
        }

        /// <summary>
        /// Removes, in place, the publications whose compatibilities with components other than the
        /// program cannot be met inside the same list. Each remaining compatibility is checked
        /// against the publication of that component with the earliest PublicationDate, which must
        /// exist, meet the required version and not already be marked incompatible. Because that
        /// last check uses only items marked earlier in the loop, the outcome depends on list
        /// order. A compatibility that names only a type has a null component id, matches no item
        /// and so marks the publication incompatible.
        /// </summary>
        public void RemoveIncompatiblePublications(PublicationPackageItem programPublication, List<PublicationPackageItem> publicationPackageItems)
        {
            List<PublicationPackageItem> incompatiblesItems = new List<PublicationPackageItem>();

            IEnumerable<int> programComponentsIds = GetProgramComponentIds();

            foreach (PublicationPackageItem publication in publicationPackageItems)
            {
                //Caso não existam compatibilidades nenhum componente será removido
                if (publication.Compatibilities is null || publication.Compatibilities.Count == 0) { continue; }

                //Busca por todas as compatibilidades que não seja com o programa que será publicado
                List<PublicationCompatibility> compatibilities = publication.Compatibilities
                                                                    .Where(c => !c.CompatibleComponentId.HasValue || c.CompatibleComponentId != programPublication.ComponentId)
                                                                 .ToList();

                //Caso não haja nenhuma compatibilidade restante a publicação será mantida na instalação
                if (compatibilities is null || compatibilities.Count() == 0) { continue; }

                //Se houver mais de uma publicação de programa remove as compatibilidades para que não sejam deletadas
                if (programComponentsIds is not null && programComponentsIds.Count() > 0)
                {
                    // Compatibilities with the fixed program component ids are dropped, so a
                    // dependency on any of those programs never removes a publication.
                    compatibilities.RemoveAll(c => c.CompatibleComponentId.HasValue && programComponentsIds.Contains(c.CompatibleComponentId.Value));
                }

                //Caso não haja nenhuma compatibilidade restante a publicação será mantida na instalação
                if (compatibilities is null || compatibilities.Count() == 0) { continue; }

                bool isCompatible = true;

                foreach (PublicationCompatibility compatibleComponent in compatibilities)
                {
                    PublicationPackageItem publicationCompatible = publicationPackageItems
                                                                .Where(p => compatibleComponent.CompatibleComponentId == p.ComponentId)
                                                                .OrderBy(p => p.PublicationDate)
                                                                .FirstOrDefault();

                    if (publicationCompatible is null)
                    {
                        isCompatible = false;
                        continue;
                    }

                    if (!CheckHasAtLeastOneCompatibleComponent(publicationCompatible, compatibleComponent.CompatibilityVersion)
                        || incompatiblesItems.Where(i => i.PublicationId == publicationCompatible.PublicationId).Count() > 0)
                    {
                        isCompatible = false;
                        continue;
                    }
                }

                if (isCompatible)
                {
                    continue;
                }

                incompatiblesItems.Add(publication);
            }

            // Removal happens after the loop so the list being enumerated is not changed during
            // the foreach.
            incompatiblesItems.ForEach(i => publicationPackageItems.Remove(i));
        }

        /// <summary>
        /// Fixed list of four component ids that RemoveIncompatiblePublications treats as programs.
        /// </summary>
        private IEnumerable<int> GetProgramComponentIds()
        {
            List<int> programComponentIds = new List<int>
            {
                1,
                898,
                913,
                1138
            };

            return programComponentIds;
        }

        /// <summary>
        /// Keeps one publication per component id, the one with the highest PublicationVersion.
        /// Because ties use &gt;=, a later item with an equal version replaces an earlier one. For
        /// example, two items at "2.0" give the second. Ids with no matching publication add
        /// nothing.
        /// </summary>
        private List<PublicationPackageItem> SelectBestPublications(List<int> componentIds, List<PublicationPackageItem> publications)
        {
            List<PublicationPackageItem> bestPublications = new List<PublicationPackageItem>();

            foreach (int componentId in componentIds)
            {
                PublicationPackageItem best = null;
                foreach (PublicationPackageItem publication in publications.Where(p => p.ComponentId == componentId))
                {
                    if (best is null)
                    {
                        best = publication;
                        continue;
                    }

                    if (publication.PublicationVersion.CompareVersion(best.PublicationVersion) >= 0)
                    {
                        best = publication;
                        continue;
                    }
                }

                if (best is not null)
                {
                    bestPublications.Add(best);
                }
            }

            return bestPublications;
        }

        /// <summary>
        /// A positive id selects the item with that publication id, whatever its type. Otherwise,
        /// or when that id is not present, the Program item with the highest version is chosen.
        /// Because LINQ ordering is stable and the last OrderByDescending is the primary key, equal
        /// versions keep the newer PublicationDate first.
        /// </summary>
        private PublicationPackageItem GetBestProgramPublicationPackageItem(List<PublicationPackageItem> publicationPackageItems, int programPublicationId = 0)
        {
            PublicationPackageItem programPublication = null;
            if (programPublicationId > 0)
            {
                programPublication = publicationPackageItems.Where(p => p.PublicationId == programPublicationId).FirstOrDefault();
            }

            if (programPublication is null)
            {
                programPublication = publicationPackageItems
                                                        .Where(p => p.eComponentType.Equals(eComponentType.Program))
                                                        .OrderByDescending(p => p.PublicationDate)
                                                        .OrderByDescending(p => p.PublicationVersion, new CompareVersions())
                                                        .FirstOrDefault();
            }

            return programPublication;
        }

        private List<PublicationPackageItem> GetNotProgramPublicationPackageItems(List<PublicationPackageItem> publicationPackageItems)
        {
            // Everything except Program items.
            return publicationPackageItems.Where(p => p.eComponentType != eComponentType.Program).ToList();
        }

        /// <summary>
        /// Keeps items that have no compatibilities. Other items are kept only if at least one
        /// compatibility names the program's component id or the program's component type and the
        /// program version meets the required version. For example, a requirement of "5.1" against
        /// program "5.0" fails that entry.
        /// </summary>
        public List<PublicationPackageItem> GetCompatiblesPublications(List<PublicationPackageItem> publicationPackageItems, PublicationPackageItem programPublication)
        {
            List<PublicationPackageItem> compatiblesPackages = new List<PublicationPackageItem>();

            foreach (PublicationPackageItem publicationPackageItem in publicationPackageItems)
            {
                if (publicationPackageItem.Compatibilities is null ||
                    publicationPackageItem.Compatibilities.Count == 0)
                {
                    compatiblesPackages.Add(publicationPackageItem);
                    continue;
                }

                bool isCompatible = false;
                foreach (PublicationCompatibility compatibility in publicationPackageItem.Compatibilities)
                {
                    if ((compatibility.CompatibleComponentId is not null
                        && compatibility.CompatibleComponentId == programPublication.ComponentId)
                        || (compatibility.CompatibleComponentTypeId is not null
                        && compatibility.CompatibleComponentTypeId == (int)programPublication.eComponentType))
                    {
                        if (CheckHasAtLeastOneCompatibleComponent(programPublication, compatibility.CompatibilityVersion))
                        {
                            isCompatible = true;
                        }
                    }
                }

                if (isCompatible)
                {
                    compatiblesPackages.Add(publicationPackageItem);
                }
            }

            return compatiblesPackages;
        }

        /// <summary>
        /// True when the publication exists and its version is at least the required version, by
        /// CompareVersion.
        /// </summary>
        private bool CheckHasAtLeastOneCompatibleComponent(PublicationPackageItem publicationCompatible, string compatibilityVersion)
        {
            if (publicationCompatible is null)
            {
                return false;
            }

            if (publicationCompatible.PublicationVersion.CompareVersion(compatibilityVersion) < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the same program as the fallback in GetBestProgramPublicationPackageItem. Sorting
        /// ascending by date and then stably by version puts the highest version with the latest
        /// date last. It returns 0 for an empty list or when there is no Program item.
        /// </summary>
        private int GetDefaultProgramPublicationId(List<PublicationPackageItem> publicationPackageItem)
        {
            if (publicationPackageItem is null || publicationPackageItem.Count == 0)
            {
                return 0;
            }

            PublicationPackageItem lastProgram = publicationPackageItem
                                                    .Where(p => p.eComponentType.Equals(eComponentType.Program))
                                                    .OrderBy(p => p.PublicationDate)
                                                    .OrderBy(p => p.PublicationVersion, new CompareVersions())
                                                    .LastOrDefault();

            if (lastProgram is null)
            {
                return 0;
            }

            return lastProgram.PublicationId;
        }

        /// <summary>
        /// Downloads each publication's server file list in parallel, using a fresh SAS token and
        /// the publication's server list for each item. The file count of every list is added
        /// atomically to _totalItems on top of its existing value. The results come from a
        /// ConcurrentBag, so their order does not follow the input order.
        /// </summary>
        public async Task<List<ComponentFilesList>> GetComponentFilesListAsync(List<PublicationPackageItem> publicationPackageItems)
        {
            ConcurrentBag<ComponentFilesList> componentFilesLists = new ConcurrentBag<ComponentFilesList>();

            await publicationPackageItems.ParallelForEachAsync(async publicationPackageItem =>
            {
                string containerSasToken = await _sasTokenProvider.GetSasTokenAsync();

                ComponentFilesList componentFilesList = await _downloadService.DownloadControlListsAsync(publicationPackageItem,
                                                            await GetServersAsync(publicationPackageItem.PublicationId), containerSasToken);

                componentFilesLists.Add(componentFilesList);
                Interlocked.Add(ref _totalItems, componentFilesList.ComponentFiles.Count);
            });

            return componentFilesLists.ToList();
        }

        /// <summary>
        /// Rebuilds the local update lists from the server file lists and the files on disk. For
        /// each component, one UpdateFilesList holding the installed files' hashes is saved,
        /// together with a new control list. Components with differences are recorded without a
        /// publication or version, and components with none are recorded at the server's
        /// publication and version.
        /// </summary>
        public async Task CreateUpdaterListAsync(List<ComponentFilesList> componentFilesList)
        {
            UpdateControlList updaterControlList = new UpdateControlList();

            updaterControlList.ComponentControl = new List<ComponentControl>();
            // currentControlList is never assigned, so currentComponentControl is always null.
            // Components with new or changed files therefore take the branch that sets publication
            // 0, no version and no date.
            UpdateControlList currentControlList = null;
            _updaterListProgressInfo.SetCurrentItem(0);

            foreach (ComponentFilesList componentFileList in componentFilesList)
            {
                UpdateFilesList updaterControlFilesList = new UpdateFilesList();

                ComponentControl currentComponentControl = currentControlList?.ComponentControl.FirstOrDefault(c => c.ComponentId == componentFileList.ComponentId);

                updaterControlFilesList.ComponentId = componentFileList.ComponentId;

                ComponentControl componentControl = new ComponentControl(componentFileList.ComponentId, componentFileList.Name,
                                                                        componentFileList.ComponentType, _updateConfig.Library);

                // External, SystemType and SystemProduct components are compared under the system
                // path, matching where CreateCopyParameter installs them.
                string installedProductPath = componentFileList.ComponentType.Equals(eComponentType.External.ToString()) ||
                                              componentFileList.ComponentType.Equals(eComponentType.SystemType.ToString()) ||
                                              componentFileList.ComponentType.Equals(eComponentType.SystemProduct.ToString()) ? _updateConfig.SystemPath : _updateConfig.InstalledProductPath.FullName;

                string updaterControlPath = Path.Combine(_updateConfig.UpdateControlListsPath, componentControl.GetListName());

                // This call resets and then sets _hasAnyNewFile, so the flag must be read after it
                // and before the next component starts.
                List<UpdateComponentFile> updateComponentFiles = await GetUpdaterComponentFilesAsync(componentFileList, installedProductPath, updaterControlPath);

                if (_hasAnyNewFile)
                {
                    _hasUpdate = true;
                    SetComponentControlDetails(componentControl, updaterControlFilesList, currentComponentControl);
                }
                else
                {
                    // Each assignment inside the call sets the same value on both the saved file
                    // list and the control entry.
                    componentControl.SetPublicationId(updaterControlFilesList.PublicationId = componentFileList.PublicationId);
                    componentControl.SetVersion(updaterControlFilesList.Version = componentFileList.PublicationVersion);
                    componentControl.SetDate(currentComponentControl?.Date ?? DateTime.Now);
                    componentControl.GetUpdateDate();
                }

                // A component with no files gets neither a list file nor a control entry.
                if (updateComponentFiles is null || updateComponentFiles.Count <= 0)
                {
                    continue;
                }

                updaterControlFilesList.ComponentFiles = updateComponentFiles;

                if (!Directory.Exists(_updateConfig.UpdateControlListsPath))
                {
                    Directory.CreateDirectory(_updateConfig.UpdateControlListsPath);
                }


                _ioService.Save(updaterControlFilesList, updaterControlPath);

                updaterControlList.ComponentControl.Add(componentControl);
            }

            // An empty input leaves any existing control list file unchanged.
            if (componentFilesList is not null && componentFilesList.Count > 0)
            {
                _ioService.Save(updaterControlList, _updateConfig.UpdateControlListFile);
            }
        }

        /// <summary>
        /// Define os detalhes do controle atualizado.
        /// </summary>
        private void SetComponentControlDetails(ComponentControl newComponentControl, UpdateFilesList newUpdaterControlFile, ComponentControl currentComponentControl)
        {
            // With a previous entry, its publication, version and date are carried over. Without
            // one, the publication is 0 and the version and date are null. The sync
            // RemoveUpdatedPublicationsAsync never treats an entry with a null version as up to
            // date.
            if (currentComponentControl != null)
            {
                newComponentControl.SetPublicationId(newUpdaterControlFile.PublicationId = currentComponentControl.PublicationId);
                newComponentControl.SetVersion(newUpdaterControlFile.Version = currentComponentControl.Version);

                newComponentControl.SetDate(currentComponentControl.Date);
                newComponentControl.GetUpdateDate();
            }
            else
            {
                newComponentControl.SetPublicationId(newUpdaterControlFile.PublicationId = (int)default);
                newComponentControl.SetVersion(newUpdaterControlFile.Version = (string)default);
                newComponentControl.SetDate(null);
                newComponentControl.GetUpdateDate();
            }
        }

        /// <summary>
        /// Produces one UpdateComponentFile per server file, with the installed file's hash for
        /// updatable files. It sets _hasAnyNewFile when an updatable file is missing or its hash
        /// differs from the server's. Files not marked FileIsToUpdate are listed without a hash and
        /// never set the flag.
        /// </summary>
        public async Task<List<UpdateComponentFile>> GetUpdaterComponentFilesAsync(ComponentFilesList componentFilesList, string installedProductPath, string updaterControlPath)
        {
            _hasAnyNewFile = false;
            List<UpdateComponentFile> componentFiles = new();
            _updaterListProgressInfo.SetUpdateStep(eUpdateSteps.LoadUpdate);
            _updaterListProgressInfo.SetTotalItems(_totalItems);

            UpdaterFilesList updateList = null;

            // A missing or unreadable previous list is ignored, and updateList stays null.
            try
            {
                updateList = _ioService.Load<UpdaterFilesList>(updaterControlPath);
            }
            catch
            {
            }

            // This runs with up to 35 concurrent workers that all write _hasAnyNewFile and add to
            // one List under a lock. The flag is only ever set to true inside the loop, so the order
            // of writes does not change the outcome.
            await componentFilesList.ComponentFiles.ParallelForEachAsync(async componentFileList =>
            {
                // Cancellation throws OperationCanceledException out of the parallel loop and so
                // out of this method.
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                }
                _updaterListProgressInfo.SetDescription(UpdateResources.LoadingUpdate);
                _updaterListProgressInfo.Progress();
                ReportProgressAction?.Invoke(_updaterListProgressInfo);

                UpdateComponentFile componentFile = new UpdateComponentFile();
                string path = Path.Combine(installedProductPath, Path.Combine(componentFileList.RelativePath, componentFileList.Name));


                if (componentFileList.FileIsToUpdate)
                {
                    // The long-path form lets files deeper than the classic Windows path limit
                    // still be found.
                    FileInfo fileInfo = new FileInfo(ToLongPath(path));

                    if (!fileInfo.Exists)
                    {
                        _hasAnyNewFile = true;
                    }
                    else
                    {
                        // For an encoded file of a listed extension, the hash comes from the
                        // previous update list entry with the same relative path and name. If
                        // there is no such entry the hash stays null and compares unequal, so the
                        // file counts as new.
                        if (IsEncrypted(fileInfo) &&
                            FILEEXTENSIONSTODECRYPT.Any(e => fileInfo.FullName.EndsWith(e)) &&
                            updateList is not null &&
                            updateList.ComponentFiles is not null)
                        {
                            UpdateComponentFile updateComponent = updateList.ComponentFiles
                                                                    .Where(i => i.RelativePath == componentFileList.RelativePath && i.Name == componentFileList.Name)
                                                                    .FirstOrDefault();
                            if (updateComponent is not null)
                            {
                                componentFile.MD5 = updateComponent.MD5;
                            }
                        }
                        else
                        {
                            // All other existing files get a hash from MD5.CalcularStringMD5 on
                            // the long-form path.
                            componentFile.MD5 = MD5.CalcularStringMD5(ToLongPath(path));
                        }

                        if (componentFile.MD5 != componentFileList.MD5)
                        {
                            _hasAnyNewFile = true;
                        }
                    }
                }

                componentFile.Name = componentFileList.Name;
                componentFile.RelativePath = componentFileList.RelativePath;
                componentFile.RelativeFilePath = Path.Combine(componentFileList.RelativePath, componentFileList.Name);
                // List is not thread-safe, so concurrent workers add under a lock. The result
                // order follows completion, not the server list order.
                lock (componentFiles)
                {
                    componentFiles.Add(componentFile);
                }
            }, 35);

            return componentFiles;
        }

        /// <summary>
        /// Returns false without reading for extensions outside FILEEXTENSIONSTODECRYPT. For listed
        /// extensions it reads the file through _ioService.ReadFile and returns true only when the
        /// text is non-empty and starts with ".". Read errors are rethrown unchanged.
        /// </summary>
        private bool IsEncrypted(FileInfo fileInfo)
        {
            try
            {
                if (!FILEEXTENSIONSTODECRYPT.Any(e => fileInfo.FullName.EndsWith(e)))
                {
                    return false;
                }
                string firstTwoChars = _ioService.ReadFile(fileInfo.FullName);

                if (String.IsNullOrEmpty(firstTwoChars))
                {
                    return false;
                }
                else if (firstTwoChars.StartsWith("."))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Removes, from the caller's own list, every item whose publication id appears in the
        /// local control list, and returns that same list. A missing or unreadable control list
        /// returns it unchanged.
        /// </summary>
        public List<PublicationPackageItem> RemoveInstalledPublications(List<PublicationPackageItem> publicationPackageItems)
        {
            if (File.Exists(_updateConfig.UpdateControlListFile))
            {
                UpdateControlList controlList = new UpdateControlList();

                try
                {
                    controlList = _ioService.Load<UpdateControlList>(_updateConfig.UpdateControlListFile);
                }
                catch
                {
                    return publicationPackageItems;
                }

                if (controlList.ComponentControl is not null && controlList.ComponentControl.Count > 0)
                {
                    foreach (ComponentControl componentControl in controlList.ComponentControl)
                    {
                        PublicationPackageItem publicationPackageItem = publicationPackageItems.FirstOrDefault(p => p.PublicationId == componentControl.PublicationId);

                        if (publicationPackageItem is not null)
                        {
                            publicationPackageItems.Remove(publicationPackageItem);
                        }
                    }
                }
            }

            return publicationPackageItems;
        }

        /// <summary>
        /// Works on a copy of the input. In parallel, it rebuilds each component's download package
        /// from its installed update list, and drops publications whose package has nothing to
        /// download. Items without a server file list are kept. An unreadable installed list throws
        /// out of the loop, and every error is logged and rethrown.
        /// </summary>
        public async Task<List<PublicationPackageItem>> RemoveUpdatedPublicationsAsync(List<PublicationPackageItem> publicationPackageItems, List<ComponentFilesList> componentFilesLists)
        {
            List<PublicationPackageItem> publications = publicationPackageItems.ToList();

            try
            {
                var itemsToRemove = new ConcurrentBag<PublicationPackageItem>();
                await publicationPackageItems.ParallelForEachAsync(async publicationPackageItem =>
                {
                    string listName = GetListName(publicationPackageItem);
                    string listPath = Path.Combine(_updateConfig.UpdateControlListsPath, listName);

                    UpdateFilesList updaterControlFilesList = LoadCurrentComponentsFilesList(listPath);

                    ComponentFilesList componentFilesList = componentFilesLists.FirstOrDefault(c => c.ComponentId == publicationPackageItem.ComponentId);
                    if (componentFilesList is null)
                    {
                        return;
                    }

                    // Each worker keeps its own package result for the check below.
                    UpdatePackage updatePackage = InitializePackageDownloadUpdateAsync(componentFilesList, updaterControlFilesList, publicationPackageItem);

                    // An empty package means every updatable file is already listed with a
                    // matching hash.
                    if (!updatePackage.AllItems.Any())
                    {
                        itemsToRemove.Add(publicationPackageItem);
                    }
                }, 35);

                foreach (var itemToRemove in itemsToRemove)
                {
                    publications.Remove(itemToRemove);
                }

                return publications;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error removing updated publications");
                throw;
            }
        }

        /// <summary>
        /// Gives a component's update list file name: the component id, prefixed with the library
        /// and "_" for External, SystemType and SystemProduct. For example, library "L" and
        /// component 42 of type SystemType give "L_42", and a Program gives "42".
        /// </summary>
        private string GetListName(PublicationPackageItem publicationPackageItem)
        {
            string listName = publicationPackageItem.ComponentId.ToString();

            if (publicationPackageItem.eComponentType.Equals(eComponentType.External) ||
                publicationPackageItem.eComponentType.Equals(eComponentType.SystemType) ||
                publicationPackageItem.eComponentType.Equals(eComponentType.SystemProduct))
            {
                listName = _updateConfig.Library + "_" + listName;
            }

            return listName;
        }

        /// <summary>
        /// A missing file gives an empty list, which makes the package builder treat every
        /// updatable file as new.
        /// </summary>
        private UpdateFilesList LoadCurrentComponentsFilesList(string listPath)
        {
            if (File.Exists(listPath))
            {
                return _ioService.Load<UpdateFilesList>(listPath);
            }

            return new UpdateFilesList();
        }

        /// <summary>
        /// Runs synchronously despite its name. It throws ArgumentException when the server list or
        /// the package item is null. With no previously installed files, every updatable file is
        /// downloaded, and otherwise only added or changed files are.
        /// </summary>
        public UpdatePackage InitializePackageDownloadUpdateAsync(ComponentFilesList componentFilesList, UpdateFilesList currentControlFiles, PublicationPackageItem publicationPackageItem)
        {
            List<DownloadItem> downloadItems = new();

            if (componentFilesList is null || publicationPackageItem is null)
            {
                throw new ArgumentException("Arguments cannot be null.");
            }

            if (currentControlFiles.ComponentFiles is null || currentControlFiles.ComponentFiles.Count <= 0)
            {
                downloadItems = Initialize(componentFilesList, publicationPackageItem);
            }
            else
            {
                downloadItems = Initialize(componentFilesList, currentControlFiles, publicationPackageItem);
            }

            UpdatePackage updatePackage = new UpdatePackage(downloadItems, componentFilesList);

            return updatePackage;
        }

        /// <summary>
        /// Every updatable file becomes a download item. The URL is the storage base, the
        /// publication's relative URL and the file's MD5, so files are addressed by hash.
        /// long.Parse throws FormatException when Lenght is not a whole number.
        /// </summary>
        private List<DownloadItem> Initialize(ComponentFilesList componentFilesList, PublicationPackageItem publicationPackageItem)
        {
            return componentFilesList.ComponentFiles.Where(c => c.FileIsToUpdate == true).Select(c =>
                    new DownloadItem(
                        baseUrl: publicationPackageItem.BaseUrl,
                        relativeUrl: publicationPackageItem.RelativeUrl,
                        md5: c.MD5,
                        name: c.ZippedName,
                        relativePath: c.RelativePath,
                        size: long.Parse(c.Lenght),
                        url: PathExtensions.CombineUrl(StorageUri, publicationPackageItem.RelativeUrl, c.MD5)
                   )).ToList();
        }

        /// <summary>
        /// Compares the server's updatable files with the previously installed list by relative
        /// file path. Files that are new on the server, or present in both with a missing or
        /// different old hash, are returned as download items. Old files absent on the server
        /// produce nothing.
        /// </summary>
        private List<DownloadItem> Initialize(ComponentFilesList componentFilesList, UpdateFilesList currentControlFiles, PublicationPackageItem currentPublicationPackageItem)
        {
            _updaterListProgressInfo.SetUpdateStep(eUpdateSteps.LoadUpdate);
            _updaterListProgressInfo.SetTotalFiles(componentFilesList.ComponentFiles.Count);

            _updaterListProgressInfo.SetCurrentItem(0);

            // SetRelativePath is called on every file before its RelativeFilePath is used as a
            // dictionary key, on both sides.
            List<ComponentFile> netComponentFiles = componentFilesList.ComponentFiles
                                                          .Where(f => f.FileIsToUpdate)
                                                          .Select(f =>
                                                          {
                                                              f.SetRelativePath();
                                                              return f;

                                                          }).ToList();
            List<UpdateComponentFile> oldComponentFiles = currentControlFiles.ComponentFiles
                                                          .Select(f =>
                                                          {
                                                              f.SetRelativePath();
                                                              return f;
                                                          }).ToList();

            // ToDictionary throws ArgumentException if two files share a RelativeFilePath.
            Dictionary<string, UpdateComponentFile> oldComponentFilesMap = oldComponentFiles
                                                            .ToDictionary(f => f.RelativeFilePath);

            Dictionary<string, ComponentFile> newComponentFilesMap = netComponentFiles
                                                                .ToDictionary(f => f.RelativeFilePath);
            List<DownloadItem> addedFiles = new List<DownloadItem>();
            List<DownloadItem> changedFiles = new List<DownloadItem>();

            // Check for added files
            foreach (var newFile in componentFilesList.ComponentFiles)
            {
                // Progress advances for every server file, including those not marked for update,
                // matching the total set above.
                _updaterListProgressInfo.Progress();
                ReportProgressAction?.Invoke(_updaterListProgressInfo);
                if (newFile.FileIsToUpdate && !oldComponentFilesMap.ContainsKey(newFile.RelativeFilePath))
                {
                    addedFiles.Add(new DownloadItem(
                        baseUrl: currentPublicationPackageItem.BaseUrl,
                        relativeUrl: currentPublicationPackageItem.RelativeUrl,
                        md5: newFile.MD5,
                        name: newFile.ZippedName,
                        relativePath: newFile.RelativePath,
                        size: long.Parse(newFile.Lenght),
                        url: PathExtensions.CombineUrl(StorageUri, currentPublicationPackageItem.RelativeUrl, newFile.MD5)
                    ));
                }
            }

            foreach (var oldFile in oldComponentFiles)
            {
                if (newComponentFilesMap.TryGetValue(oldFile.RelativeFilePath, out var newFile))
                {
                    if (string.IsNullOrEmpty(oldFile.MD5) || !oldFile.MD5.Equals(newFile.MD5))
                    {
                        changedFiles.Add(new DownloadItem(
                           baseUrl: currentPublicationPackageItem.BaseUrl,
                           relativeUrl: currentPublicationPackageItem.RelativeUrl,
                           md5: newFile.MD5,
                           name: newFile.ZippedName,
                           relativePath: newFile.RelativePath,
                           size: long.Parse(newFile.Lenght),
                           url: PathExtensions.CombineUrl(StorageUri, currentPublicationPackageItem.RelativeUrl, newFile.MD5)
                        ));
                    }
                }
            }

            // The two lists never share a path, because added files are absent from the old map,
            // so Union simply joins them.
            return addedFiles.Union(changedFiles).ToList();
        }

        /// <summary>
        /// Returns true when, after program selection and compatibility filtering, at least one
        /// publication's installed version differs from the server's. It also stores how many of
        /// those publications are visible. Every step that yields nothing returns false.
        /// </summary>
        public async Task<bool> HasNewUpdateAsync()
        {
            List<PublicationPackageItem> publicationsPackage = await GetPublicationsPackageAsync();

            if (publicationsPackage == null || publicationsPackage.Count == 0)
            {
                return false;
            }

            int programPublicationId = SetCurrentProgramPublicationId(publicationsPackage);

            if (programPublicationId == 0)
            {
                return false;
            }

            List<PublicationPackageItem> usersPublicationPackageItem = GetPublicationsBySelectedProgram(publicationsPackage, programPublicationId);

            if (usersPublicationPackageItem == null || usersPublicationPackageItem.Count == 0)
            {
                return false;
            }

            // This calls the synchronous overload, which compares only versions, not file hashes.
            List<PublicationPackageItem> usersPublicationPackageItemsWithoutInstalledComponents = RemoveUpdatedPublicationsAsync(usersPublicationPackageItem);


            if (usersPublicationPackageItemsWithoutInstalledComponents is null || usersPublicationPackageItemsWithoutInstalledComponents.Count == 0)
            {
                return false;
            }

            _updateConfig.SetPublicationPackageItemsCount(usersPublicationPackageItemsWithoutInstalledComponents.Where(p => p.IsVisibleOnUI).Count());

            return true;
        }

        /// <summary>
        /// Returns a copy of the input without the publications whose installed update list records
        /// a version equal to the publication version. Missing lists, and lists with no version,
        /// keep the publication. Here only External components get the library prefix in the list
        /// name.
        /// </summary>
        public List<PublicationPackageItem> RemoveUpdatedPublicationsAsync(List<PublicationPackageItem> publicationPackageItems)
        {
            List<PublicationPackageItem> itemsToRemove = new List<PublicationPackageItem>();

            List<PublicationPackageItem> publications = publicationPackageItems.ToList();

            foreach (PublicationPackageItem publicationPackageItem in publications)
            {
                string componentId = publicationPackageItem.ComponentId.ToString();

                if (publicationPackageItem.eComponentType.Equals(eComponentType.External))
                {
                    componentId = _updateConfig.Library + "_" + componentId;
                }

                string listPath = Path.Combine(_updateConfig.UpdateControlListsPath, componentId);

                UpdateFilesList updaterControlFilesList = new UpdateFilesList();

                if (File.Exists(listPath))
                {
                    updaterControlFilesList = _ioService.Load<UpdateFilesList>(listPath);
                }

                if (updaterControlFilesList.Version is not null
                    && updaterControlFilesList.Version.CompareVersion(publicationPackageItem.PublicationVersion) == 0)
                {
                    itemsToRemove.Add(publicationPackageItem);
                    continue;
                }
            }

            if (itemsToRemove.Count > 0)
            {
                itemsToRemove.ForEach(p => publications.Remove(p));
                return publications;
            }

            return publications;
        }

        /// <summary>
        /// Fetching the package items also prunes the local control list of components the server
        /// no longer offers.
        /// </summary>
        public async Task<List<PublicationPackageItem>> GetPublicationsPackageAsync()
        {
            List<PublicationPackageItem> publicationPackageItems;
            publicationPackageItems = await GetPublicationPackageItemsAsync(_updateConfig.SerialNumber);
            RemoveIncorrectComponentsList(publicationPackageItems);
            return publicationPackageItems;
        }

        /// <summary>
        /// Returns the download servers for one publication. An error value in the response is
        /// thrown as CustomException with that error code.
        /// </summary>
        private async Task<List<Model.Server.Entities.Server>> GetServersAsync(int publicationId)
        {
            ServersGetResponse response = await _publicationsRepository.GetPublicationsServersAsync(publicationId, _updateConfig.SerialNumber);

            if (response.ServerErrors is not null)
            {
                throw new CustomException<ServerErrors>((ServerErrors)response.ServerErrors, new Exception(response.ServerErrors.ToString()));
            }

            List<Model.Server.Entities.Server> servers = response.ServerGetResponse.Select(s => new Model.Server.Entities.Server(s)).ToList();

            return servers;
        }

        private static string ToLongPath(string path)
        {
            // On Windows, the \\?\ prefix lifts the classic path length limit. Paths already
            // prefixed, empty paths, and systems whose separator is not a backslash are returned
            // as given.
            if (string.IsNullOrEmpty(path) || path.StartsWith(@"\\?\") || Path.DirectorySeparatorChar != '\\')
            {
                return path; // Already in long path format or null/empty
            }

            // Convert to absolute path
            string fullPath = Path.GetFullPath(path);

            // Check if it's a UNC (Universal Naming Convention) path
            if (fullPath.StartsWith(@"\\"))
            {
                // For UNC paths (e.g., \\server\share), the syntax is \\?\UNC\server\share
                return @"\\?\UNC\" + fullPath.Substring(2);
            }

            // For regular paths (e.g., C:\folder), the syntax is \\?\C:\folder
            return @"\\?\" + fullPath;
        }
    }
}
