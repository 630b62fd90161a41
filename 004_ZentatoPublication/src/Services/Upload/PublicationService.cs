/*
 * Drives a publication run for one component on a background worker. It checks source file names
 * and builds a control list of files, and it registers a request with the server and fetches the
 * delta of files to send. It then copies those files to a temporary folder, uploads them, and
 * uploads a zipped copy of the control list, writing publication logs at each stage. All
 * per-component state sits in one shared ComponentFilesList, and its working files sit under
 * BASETEMPFOLDER/Name. Each step sets an ePublicationSteps value on the shared progress object,
 * and most long steps return early once the worker's cancellation is pending.
 */
using Symeza.DataAccess.Infrastructure;
using Symeza.DataAccess.Services;
using Symeza.Cryptography;
using Zentato.Entities;
using Zentato.Entities.Enums;
using Zentato.Publication.Entities;
using Zentato.Publication.Entities.Upload;
using Zentato.Publication.Enums;
using Zentato.Publication.Resources;
using Zentato.Safety.IO.Components;
using System.IO;
using File = System.IO.File;
using System;
using System.Collections.Generic;
using SelroLin.Components.Helpers;
using SelroLin.Components.Extensions;
using System.Linq;
using System.ComponentModel;
using SelroLin.Components.Enums;
using SelroLin.ExceptionHandler.CustomExceptions;
using Zentato.Publication.Repositories;
using Zentato.Publication.Helpers;
using SymeZa.MD5;
using Zentato.Publication.Services.Download;
using Zentato.Publication.Process;
using System.Data;
using Zentato.Publication.DTOs;
using Zentato.Security.Providers;
using Zentato.BData.LinqToXml;
using Zentato.Safety.IO.Extensions;
using System.Text;
using Zentato.Publication.Providers;
using System.Linq.Expressions;

namespace Zentato.Publication.Services.Upload
{
    public class PublicationService
    {
        /// <summary>
        /// Root of all temporary working data; every per-component path below is built as
        /// BASETEMPFOLDER/Name/..., where Name comes from the component list.
        /// </summary>
        public static string BASETEMPFOLDER = Path.Combine(Path.GetTempPath(), "Publisher");
        public const string CONTROLLIST = "ControlList.xml";
        public const string LOGFILENAME = "publication.log";
        public const string DELTALIST = "DeltaList.xml";

        const string WEBAPIUSER = "<API_USER>";
        const string WEBAPIPSWD = "<API_PASSWORD>";

        /// <summary>
        /// Worker, its event args and the progress object are shared with every process and service
        /// this class creates, so progress, cancellation and reported step all flow through these
        /// three.
        /// </summary>
        BackgroundWorker _worker;
        DoWorkEventArgs _eventWorker;
        PublicationProgressInfo _progressInfo;

        /// <summary>
        /// Both paths are computed once in the constructor from the Name known then; replacing the
        /// list later through the setter or LoadControlList does not recompute them.
        /// </summary>
        string _controlListPath = "";
        string _deltaPath = "";

        /// <summary>
        /// The single working list that most methods read and extend; ComponentInfo and
        /// ComponentFilesList both expose this same field.
        /// </summary>
        ComponentFilesList _componentFilesList = new ComponentFilesList();

        readonly ProductRepository _productRepository;
        readonly PublicationsRepository _publicationsRepository;
        readonly PublisherLogHelper _publisherLogHelper;
        readonly PublicationLogsProvider _publicationLogsProvider;

        /// <summary>
        /// Serial number given at construction; it is passed on to the request repository, upload,
        /// wildcard and media services.
        /// </summary>
        readonly string _serialNumber;

        /// <summary>
        /// Read-only view of the same object the ComponentFilesList property returns and replaces.
        /// </summary>
        public ComponentFilesList ComponentInfo
        {
            get
            {
                return this._componentFilesList;
            }
        }

        /// <summary>
        /// Setting this swaps the working list, but the control-list, delta and log paths keep the
        /// Name from construction.
        /// </summary>
        public ComponentFilesList ComponentFilesList
        {
            get
            {
                return this._componentFilesList;
            }
            set
            {
                this._componentFilesList = value;
            }
        }

        public PublisherLogHelper PublisherLogHelper
        {
            get
            {
                return this._publisherLogHelper;
            }
        }

        /// <summary>
        /// Delta returned by the server or read from a cached local list; filled by
        /// RequestFilesToUpload.
        /// </summary>
        public List<ComponentFile> DeltaFiles { get; set; }

        /// <summary>
        /// Only worker, e and progressInfo are checked; a null componentFileList fails with
        /// NullReferenceException when its Name is used for the paths below, not with the
        /// ArgumentException.
        /// </summary>
        public PublicationService(BackgroundWorker worker, DoWorkEventArgs e, PublicationProgressInfo progressInfo, ComponentFilesList componentFileList, string serialNumber)
        {
            if (worker == null || e == null || progressInfo == null)
            {
                throw new ArgumentException("All parameters must be not null");
            }

            this._worker = worker;
            this._eventWorker = e;
            this._progressInfo = progressInfo;
            // Reports the Starting step right away, so the UI shows progress before any repository
            // or file work happens.
            this._progressInfo.Action = ePublicationSteps.Starting;
            this._worker.ReportProgress(100, _progressInfo);
            this._componentFilesList = componentFileList;

            // Control list and delta list live side by side in BASETEMPFOLDER/Name.
            this._controlListPath = Path.Combine(BASETEMPFOLDER, this._componentFilesList.Name, CONTROLLIST);
            this._deltaPath = Path.Combine(BASETEMPFOLDER, this._componentFilesList.Name, DELTALIST);

            // The log helper writes to publication.log in the same component folder, so removing
            // that folder also removes the log.
            this._publisherLogHelper = new PublisherLogHelper(Path.Combine(BASETEMPFOLDER, this._componentFilesList.Name, LOGFILENAME));
            this._publicationLogsProvider = PublicationLogsProvider.GetInstance();

            // One requester with the current auth header is shared by both repositories.
            var requester = new WebApiRequester(Symeza.DataAccess.Enums.eMediaType.Json, Zentato.Security.Providers.AuthHeaderProvider.GetAuthHeader());
            this._productRepository = new ProductRepository(requester);
            this._publicationsRepository = new PublicationsRepository(requester);
            this._serialNumber = serialNumber;
        }

        /// <summary>
        /// Reloads the control list from disk so the RequestId sent to FinishDelta is the one saved
        /// earlier, not the in-memory value; the file must already exist or Load fails.
        /// </summary>
        public void UpdateDeltaStatus()
        {
            var controlList = XmlObjectSerializer<ComponentFilesList>.Load(Path.Combine(BASETEMPFOLDER, this._componentFilesList.Name, CONTROLLIST));
            RequestDeltaRepository.FinishDelta(controlList.RequestId, this._serialNumber, _componentFilesList.ComponentID);
        }

        /// <summary>
        /// Replaces the working list with the saved one and throws FileNotFoundException if it is
        /// missing, so a run can resume from disk.
        /// </summary>
        public void LoadControlList()
        {
            if (!File.Exists(this._controlListPath))
            {
                throw new FileNotFoundException("Not found file", CONTROLLIST);
            }

            this._componentFilesList = XmlObjectSerializer<ComponentFilesList>.Load(_controlListPath);
        }

        /// <summary>
        /// Gets the delta for the current RequestId, which must already be set, for example by
        /// InsertRequestId.
        /// </summary>
        public void RequestFilesToUpload()
        {
            this._progressInfo.Action = ePublicationSteps.ConnectingOnServices;
            this._worker.ReportProgress(100, _progressInfo);

            // A file named after the RequestId in the component folder acts as a cache; when
            // present the server is not asked again.
            var localDeltaPath = Path.Combine(BASETEMPFOLDER, this._componentFilesList.Name, this._componentFilesList.RequestId.ToString());
            if (File.Exists(localDeltaPath))
            {
                var localDeltaList = XmlObjectSerializer<ComponentFilesList>.Load(localDeltaPath);
                this.DeltaFiles = localDeltaList.ComponentFiles;
            }
            else
            {
                // GetDelta receives the worker and event args, so it can observe cancellation; on
                // cancel DeltaFiles stays unchanged and nothing is saved.
                var delta = RequestDeltaRepository.GetDelta(this._componentFilesList.RequestId, this._worker, this._eventWorker, this._serialNumber, _componentFilesList.ComponentID);
                if (this._worker.CancellationPending)
                {
                    return;
                }

                this.DeltaFiles = delta;
                // Saves the matching local entries as the cached list under the RequestId, which
                // the branch above reads on a later call.
                this.SetUploadedItems(this.DeltaFiles);
            }
        }

        /// <summary>
        /// Creates a fresh GUID RequestId and registers all current component files with the server
        /// under it; later delta, upload and finish calls rely on this id.
        /// </summary>
        public void InsertRequestId()
        {
            this._progressInfo.Action = ePublicationSteps.ConnectingOnServices;
            this._worker.ReportProgress(100, _progressInfo);
            this._componentFilesList.RequestId = Guid.NewGuid().ToString();
            RequestDeltaRepository.InsertRequest(this._componentFilesList.RequestId, ComponentFilesList.ComponentFiles, this._serialNumber, _componentFilesList.ComponentID);
        }

        /// <summary>
        /// Builds the file list for a plain component: it rejects bad file names, picks a temporary
        /// destination, logs the start and appends the scanned files.
        /// </summary>
        public void CreateControlList(string sourceFolder)
        {
            this._progressInfo.Action = ePublicationSteps.CheckingFiles;

            // Any file name containing one of the component's invalid characters aborts before
            // logging or scanning, with all offending names in the exception.
            var invalidNames = new DirectoryInfo(sourceFolder).GetInvalidFilesInDirectory(this._componentFilesList.Constrains.InvalidCharacters);
            if (invalidNames != null && invalidNames.Count() > 0)
            {
                throw new InvalidNamesException(invalidNames);
            }

            // Timestamp folder in the form yyyy-MM-dd_HH-mm-ss; DateTime.Now is read twice, so the
            // two halves come from separate clock reads.
            var sourceFolderName = DateTime.Now.ToString("yyyy-MM-dd") + "_" + DateTime.Now.ToString("HH-mm-ss");
            var destFolder = Path.Combine(BASETEMPFOLDER, this._componentFilesList.Name, sourceFolderName);
            // BasePath is only filled when empty, so a path already present, as in a loaded
            // control list, is kept and reused by the copy step.
            if (string.IsNullOrEmpty(this._componentFilesList.BasePath))
            {
                this._componentFilesList.BasePath = destFolder;
            }

            //Registrando log de publicação
            this._publisherLogHelper.Register(eLogDataType.PublicationStart);
            // Start is logged both in the local log file and through the publication log provider
            // before scanning, so a cancelled scan still leaves a start entry.
            this._publicationLogsProvider.InsertPublicationLog(ePublicationLogTypes.PublicationStart, null);

            // Runs synchronously on the worker thread despite the Async name, because its result
            // is used right away.
            var controlList = new ControlListProcess(this._worker, this._eventWorker, this._progressInfo).CreateAsync(sourceFolder);
            if (this._worker.CancellationPending)
            {
                return;
            }

            // Scanned files are appended, not substituted, so files added earlier, such as library
            // or plugin entries, remain.
            this._componentFilesList.AddComponentFiles(controlList);
        }

        /// <summary>
        /// Same flow as CreateControlList but scans with SystemControlListProcess, which also
        /// receives the BData flag and the component id.
        /// </summary>
        public void CreateSystemControlList(string sourceFolder, bool isBDataSystem)
        {
            this._progressInfo.Action = ePublicationSteps.CheckingFiles;

            var invalidNames = new DirectoryInfo(sourceFolder).GetInvalidFilesInDirectory(this._componentFilesList.Constrains.InvalidCharacters);
            if (invalidNames != null && invalidNames.Count() > 0)
            {
                throw new InvalidNamesException(invalidNames);
            }

            var sourceFolderName = DateTime.Now.ToString("yyyy-MM-dd") + "_" + DateTime.Now.ToString("HH-mm-ss");
            var destFolder = Path.Combine(BASETEMPFOLDER, this._componentFilesList.Name, sourceFolderName);
            if (string.IsNullOrEmpty(this._componentFilesList.BasePath))
            {
                this._componentFilesList.BasePath = destFolder;
            }

            //Registrando log de publicação
            this._publisherLogHelper.Register(eLogDataType.PublicationStart);
            this._publicationLogsProvider.InsertPublicationLog(ePublicationLogTypes.PublicationStart, null);

            var controlList = new SystemControlListProcess(this._worker, this._eventWorker, this._progressInfo, isBDataSystem, ComponentFilesList.ComponentID).CreateAsync(sourceFolder);
            if (this._worker.CancellationPending)
            {
                return;
            }

            this._componentFilesList.AddComponentFiles(controlList);
        }

        /// <summary>
        /// Copies the given list's files from sourceFolder into this service's BasePath, then logs
        /// file count and total size.
        /// </summary>
        public void RunTempCopy(ComponentFilesList componentFilesList, string sourceFolder)
        {
            this._progressInfo.Action = ePublicationSteps.CopyingFiles;
            this._worker.ReportProgress(0, this._progressInfo);

            var copyProcess = new CopyProcess(this._worker, this._eventWorker, this._progressInfo);
            // Destination is always the working list's BasePath, even when componentFilesList is a
            // different object.
            copyProcess.PublicationZipCopyFilesAsync(componentFilesList.ComponentFiles, sourceFolder, this._componentFilesList.BasePath);

            // Lengths are stored as strings and summed pairwise by parsing and re-serializing,
            // e.g. "100" and "250" become "350". A non-numeric Lenght throws FormatException. An empty
            // list gives 0 instead of calling Aggregate, which throws on an empty sequence.
            var filesLenth = componentFilesList.ComponentFiles.Count > 0 ? long.Parse(componentFilesList.ComponentFiles.Select(e => e.Lenght).Aggregate((i, j) => (long.Parse(i) + long.Parse(j)).ToString())) : 0L;

            this._publisherLogHelper.Register(eLogDataType.FilesIncluded, componentFilesList.ComponentFiles.Count);
            this._publisherLogHelper.Register(eLogDataType.SizeFile, filesLenth);
        }

        /// <summary>
        /// System variant of the copy step; SystemCopyProcess also gets the BData flag and
        /// directory, while the same size sum and logging follow.
        /// </summary>
        public void RunSystemTempCopy(ComponentFilesList componentFilesList, string sourceFolder, List<string> ignoredRelativeDirectories, bool isBDataSystem, string bdataDir)
        {
            this._progressInfo.Action = ePublicationSteps.CopyingFiles;
            this._worker.ReportProgress(0, this._progressInfo);

            var copyProcess = new SystemCopyProcess(this._worker, this._eventWorker, this._progressInfo, isBDataSystem, bdataDir);

            copyProcess.PublicationZipCopyFilesAsync(componentFilesList.ComponentFiles, sourceFolder, this._componentFilesList.BasePath);

            var filesLenth = componentFilesList.ComponentFiles.Count > 0 ? long.Parse(componentFilesList.ComponentFiles.Select(e => e.Lenght).Aggregate((i, j) => (long.Parse(i) + long.Parse(j)).ToString())) : 0L;

            this._publisherLogHelper.Register(eLogDataType.FilesIncluded, componentFilesList.ComponentFiles.Count);
            this._publisherLogHelper.Register(eLogDataType.SizeFile, filesLenth);
        }

        /// <summary>
        /// Builds one entry per library file path and appends it to the working list; a path that
        /// does not exist is left to CreateLibraryFileAsync to handle.
        /// </summary>
        public void AddLibraryFilesToComponentList(List<string> filesPath)
        {
            foreach (var path in filesPath)
            {
                var file = new FileInfo(path);

                var component = new ControlListProcess(this._worker, this._eventWorker, this._progressInfo).CreateLibraryFileAsync(file);

                this._componentFilesList.AddComponentFile(component);
            }
        }

        /// <summary>
        /// Uploads the entries not yet marked Uploaded, logs the result, saves the updated list,
        /// and only then rethrows any failure captured during upload.
        /// </summary>
        public void RunUpload(ComponentFilesList componentFilesList)
        {
            this._progressInfo.Action = ePublicationSteps.UploadingFiles;
            this._worker.ReportProgress(0, this._progressInfo);

            // With no files, or all already uploaded, the end of upload is still logged, with zero
            // files and zero size, so every run gets an UploadEnd entry.
            if (componentFilesList.ComponentFiles == null || componentFilesList.ComponentFiles.Count() <= 0 || componentFilesList.ComponentFiles.Where(f => !f.Uploaded).Count() <= 0)
            {
                this.RegisterUploadLogs();
                return;
            }

            // Pending entries are captured before Start, so the logs below cover exactly the files
            // attempted in this call.
            var componentFilesNotUploaded = componentFilesList.ComponentFiles.Where(f => !f.Uploaded).ToList();

            var uploadQueue = new UploadPublicationService(this._worker, this._eventWorker, this._progressInfo, this._serialNumber, _componentFilesList.ComponentID);

            //Registrando log de envio
            this._publisherLogHelper.Register(eLogDataType.UploadStart);

            // Start receives the list passed in, while the upload service is built with the
            // working list's component id.
            uploadQueue.Start(componentFilesList);
            this.RegisterUploadLogs(componentFilesNotUploaded);
            // The list is saved under its RequestId before any captured exception is thrown, so
            // flags set before a failure persist for the next attempt.
            uploadQueue.ComponentFilesList.SaveControlList(BASETEMPFOLDER, uploadQueue.ComponentFilesList.RequestId.ToString());
            if (uploadQueue.UploadAsyncException != null)
            {
                throw uploadQueue.UploadAsyncException;
            }
        }

        /// <summary>
        /// Saves, zips and uploads the control list to the given container, with the blob named
        /// after PublicationId.
        /// </summary>
        public void UploadControlList(ComponentFilesList componentInfo, string containerList)
        {
            this._progressInfo.Action = ePublicationSteps.Finalizing;

            // The working folder is named after the RequestId read before it is overwritten;
            // afterward it becomes BASETEMPFOLDER/RequestId/Name.
            var temp = Path.Combine(BASETEMPFOLDER, componentInfo.RequestId);
            // RequestId is reset to "0" on the caller's object, so the uploaded list carries "0"
            // and the caller's list no longer holds the request id.
            componentInfo.RequestId = "0";

            componentInfo.SaveControlList(temp, CONTROLLIST);

            var workinDir = Path.Combine(temp, componentInfo.Name);
            var workingPath = Path.Combine(workinDir, CONTROLLIST);
            var zippedName = CONTROLLIST + ".zip";
            var zippedPath = Path.Combine(workinDir, zippedName);

            if (File.Exists(zippedPath))
            {
                File.Delete(zippedPath);
            }

            // A zip left from an earlier attempt is deleted just above, so compression always
            // starts from a fresh archive.
            SymeZa.Zip.Compactar(workingPath, zippedPath);

            // The async token call is blocked on with GetAwaiter().GetResult(), so the worker
            // thread waits and an exception surfaces directly rather than wrapped.
            var credentials = SasTokenProvider.GetWriteContainerTokenAsync(containerList, this._serialNumber, this._componentFilesList.ComponentID).GetAwaiter().GetResult();

            // Built without worker, event args or progress, so this single upload reports no
            // progress.
            UploadService uploaderService = new UploadService(null, null, null, this._serialNumber, this._componentFilesList.ComponentID);

            // An empty RelativePath places the zip directly under BasePath, the working folder
            // holding it.
            UploaderItem uploaderItem = new UploaderItem()
            {
                Container = containerList,
                BlobName = componentInfo.PublicationId.ToString(),
                Name = zippedName,
                BasePath = workinDir,
                RelativePath = ""
            };

            if (!uploaderService.UploadFile(uploaderItem, credentials))
            {
                throw new IOException("The control list could not be uploaded.");
            }

            // The temporary zip and XML are deleted only after the upload succeeds. If it fails,
            // both stay on disk.
            System.IO.File.Delete(zippedPath);
            System.IO.File.Delete(workingPath);
        }

        /// <summary>
        /// Deletes the control list file, then the BasePath folder and its parent recursively; when
        /// BasePath came from CreateControlList, that parent is BASETEMPFOLDER/Name with its log
        /// and cached lists.
        /// </summary>
        public void CleanTempFolder()
        {
            // File.Delete does nothing when the file is missing, so this runs even if no control
            // list was saved.
            File.Delete(this._controlListPath);

            var destDirectoryInfo = new DirectoryInfo(this.ComponentFilesList.BasePath);

            if (!destDirectoryInfo.Exists)
            {
                return;
            }

            try
            {
                destDirectoryInfo.Delete(true);
                // Failure to delete either directory, for example a locked file, is swallowed so
                // cleanup never aborts the run.
                destDirectoryInfo.Parent.Delete(true);
            }
            catch
            {
                //nao excluido diretorio
            }
        }

        /// <summary>
        /// Removes the BData working directory and everything in it; a missing directory is not an
        /// error.
        /// </summary>
        public void CleanBDataTempFolder(string bdataDir)
        {
            if (System.IO.Directory.Exists(bdataDir))
            {
                System.IO.Directory.Delete(bdataDir, true);
            }
        }

        /// <summary>
        /// Prepares every file under systemPath for scanning by dropping files the config helper
        /// rejects, clearing read-only flags and decrypting encrypted files in place.
        /// </summary>
        public void PreparingFiles(string systemPath)
        {
            this._progressInfo.Action = ePublicationSteps.PreparingFiles;
            this._worker.ReportProgress(100, this._progressInfo);

            var systemDirectoryInfo = new DirectoryInfo(systemPath);

            if (!systemDirectoryInfo.Exists)
            {
                throw new DirectoryNotFoundException("Invalid directory");
            }

            // Every file in every subfolder is gathered; an empty folder returns before the config
            // helper is called.
            var files = systemDirectoryInfo.GetFiles("*.*", SearchOption.AllDirectories).ToList();

            if (files == null || files.Count == 0)
            {
                return;
            }

            // The helper receives the list itself and may remove entries from it, which is why the
            // count is checked again below.
            ConfigFileHelper.GetInstance().RemoveIncorrectFiles(files, systemDirectoryInfo.FullName, _componentFilesList.ComponentID, _componentFilesList.ComponentType, ComponentFilesList.Name, true);

            if (files.Count == 0)
            {
                return;
            }

            var total = files.Count;
            int cont = 0;

            foreach (var fileInfo in files)
            {
                if (this._worker.CancellationPending)
                {
                    return;
                }

                // Integer percent before each file; with 4 files it reports 0, 25, 50 and 75, so
                // 100 is never reached here.
                this._worker.ReportProgress(cont++ * 100 / total);

                // Refresh reloads attributes from disk so the read-only and encryption checks see
                // current state.
                fileInfo.Refresh();

                // Read-only is cleared first, since decrypting in place needs write access.
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                    fileInfo.Refresh();
                }

                // Checked after the read-only change; decryption writes over the original file.
                if (fileInfo.IsEncrypted())
                {
                    new FileDecryptor(fileInfo).Decrypt();
                }
            }
        }

        /// <summary>
        /// Copies each BData file from the system folder into bdataDir, keeping its folder layout,
        /// converts it in place, and appends an entry for the converted copy.
        /// </summary>
        public void CreateBDataControlList(string systemDir, string bdataDir)
        {
            this._progressInfo.Action = ePublicationSteps.ProcessingFiles;
            this._worker.ReportProgress(100, this._progressInfo);

            var systemDirectoryInfo = new DirectoryInfo(systemDir);

            if (!systemDirectoryInfo.Exists)
            {
                throw new DirectoryNotFoundException("Invalid system directory");
            }

            List<FileInfo> bdataFileInfo = new List<FileInfo>();

            // One search per known extension across all subfolders; results are concatenated in
            // extension order.
            foreach (var ext in BDataHelper.Extensions)
            {
                var files = systemDirectoryInfo.GetFiles(string.Format("*{0}", ext), SearchOption.AllDirectories).ToList();

                if (files != null && files.Count > 0)
                {
                    bdataFileInfo.AddRange(files);
                }
            }

            // The target directory is emptied first; File.Copy below does not overwrite, so a
            // leftover copy would make it throw.
            CleanBDataTempFolder(bdataDir);

            int cont = 0;
            List<ComponentFile> files2Control = new List<ComponentFile>();

            foreach (var file in bdataFileInfo)
            {
                if (this._worker.CancellationPending)
                {
                    break;
                }

                // Same integer percent scheme as PreparingFiles; the count is at least one inside
                // the loop, so there is no division by zero.
                this._worker.ReportProgress(cont++ * 100 / bdataFileInfo.Count);

                // The copy's relative path joins the system folder's last path part with the
                // file's directory relative to the system folder, so copies of several systems can
                // share bdataDir.
                var lastPath = PathHelper.GetLastPath(systemDirectoryInfo.FullName);
                var relativePath = PathHelper.GetRelativePath(systemDirectoryInfo.FullName, Path.GetDirectoryName(file.FullName));
                var combinedUrl = PathHelper.CombineUrl(lastPath, relativePath);

                DirectoryInfo tempDirecory = new DirectoryInfo(Path.Combine(bdataDir, combinedUrl));

                FileInfo tempFileInfo = new FileInfo(Path.Combine(tempDirecory.FullName, file.Name));

                if (!tempDirecory.Exists)
                {
                    tempDirecory.Create();
                }

                // File.Copy runs before conversion, so the source file in the system folder is
                // never changed.
                File.Copy(file.FullName, tempFileInfo.FullName);

                // Source and target are the same path, so the copy is converted in place.
                XDocumentSerializer.Convert(tempFileInfo.FullName, tempFileInfo.FullName);

                // Length and MD5 are taken from the converted copy, not the source, and each entry
                // is marked for upload and update.
                files2Control.Add(new ComponentFile()
                {
                    Name = tempFileInfo.Name,
                    ZippedName = tempFileInfo.Name + ".zip",
                    Lenght = tempFileInfo.Length.ToString(),
                    RelativePath = combinedUrl,
                    MD5 = SymeZa.MD5.MD5.CalcularStringMD5(tempFileInfo.FullName),
                    Uploaded = false,
                    FileIsToUpdate = true
                });
            }

            // On cancellation the loop breaks instead of returning, so files processed before
            // cancellation are still appended.
            _componentFilesList.AddComponentFiles(files2Control);
        }

        /// <summary>
        /// Appends the plugins control entry only when a library id and at least one product key
        /// are given; otherwise it does nothing.
        /// </summary>
        public void AddPluginsControl(string libraryId, List<string> pluginsProductKey)
        {
            if (string.IsNullOrEmpty(libraryId) || pluginsProductKey == null || pluginsProductKey.Count <= 0)
            {
                return;
            }

            var pluginControlFile = PluginDataService.CreatePluginsControlFile(libraryId, pluginsProductKey);

            _componentFilesList.AddComponentFile(pluginControlFile);
        }

        /// <summary>
        /// Both plugin methods below pass the whole working list to PluginDataService, which works
        /// on it directly.
        /// </summary>
        public void FixEncrypPluginMD5()
        {
            PluginDataService.FixEncryptPluginMD5(_componentFilesList);
        }

        public void FixPluginFiles()
        {
            PluginDataService.FixPluginFiles(_componentFilesList);
        }

        /// <summary>
        /// Publishes the current files under the component tied to a product: it saves a control
        /// list for it, runs insert, delta and finish with an integration file in between, and
        /// returns that list, or null when cancelled.
        /// </summary>
        public ComponentFilesList SendWildCard(string sourceFolder, string serialNumber, int productId)
        {
            var productRelatedComponent = this._publicationsRepository.GetProductRelatedComponentByProductID(serialNumber, productId);

            if (productRelatedComponent == null)
            {
                throw new SingleMessageException(PublicationResources.NotExistComponent);
            }

            // The new list takes name, id and type from the related component, but files, base
            // path and source folder from the working list.
            var componentFilesList = new ComponentFilesList
            {
                Name = productRelatedComponent.Name,
                ComponentID = productRelatedComponent.ComponentId,
                ComponentType = this._publicationsRepository.GetComponentType(productRelatedComponent.ComponentId).Name,
                BasePath = this._componentFilesList.BasePath,
                ComponentFiles = this._componentFilesList.ComponentFiles,
                SourceFolder = this._componentFilesList.SourceFolder
            };

            var tempFolder = Path.Combine(BASETEMPFOLDER, componentFilesList.Name);
            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }

            var tempPath = Path.Combine(tempFolder, PublicationService.CONTROLLIST);

            // Saved to BASETEMPFOLDER/related name/ControlList.xml before the integration file is
            // copied.
            XmlObjectSerializer<ComponentFilesList>.Save(componentFilesList, tempPath);

            var wildcardService = new WildcardService(componentFilesList, this._serialNumber, _componentFilesList.ComponentID);
            wildcardService.CopyIntegrationFile();

            componentFilesList.RequestId = Guid.NewGuid().ToString();

            RequestDeltaRepository.InsertRequest(componentFilesList.RequestId, componentFilesList.ComponentFiles, this._serialNumber, _componentFilesList.ComponentID);
            // The delta returned here is discarded; the call runs for its server-side effect and
            // to watch for cancellation.
            RequestDeltaRepository.GetDelta(componentFilesList.RequestId, this._worker, this._eventWorker, this._serialNumber, _componentFilesList.ComponentID);

            // On cancel the request is never finished and callers receive null.
            if (this._worker.CancellationPending)
            {
                return null;
            }

            // The integration file is uploaded only after the delta step, and the request is
            // finished last.
            wildcardService.UploadIntegrationFile();
            RequestDeltaRepository.FinishDelta(componentFilesList.RequestId, this._serialNumber, _componentFilesList.ComponentID);

            return componentFilesList;
        }

        /// <summary>
        /// Builds offline media in destFolder: it downloads compatible components, copies folders,
        /// adds the plugins control file when given, then packs, checking captured failures between
        /// stages.
        /// </summary>
        public void GenerateMedia(string destFolder, List<string> folders, LicenseProduct product, string currentVersion, string libraryId, List<string> pluginsProductKey, List<string> ignoredRelativeDirectories, bool isBDataSystem, string bdataDir, string serialNumber, int componentId)
        {
            var generateMediaService = new GenerateMediaService(destFolder, product, this._worker, this._eventWorker, this._progressInfo, this._serialNumber, _componentFilesList.ComponentID);

            //Download arquivos de integração JSON
            generateMediaService.DownloadCompatibleComponents(product.Id, currentVersion, serialNumber, componentId);
            if (generateMediaService.GenerateMediaAsyncException != null)
            {
                throw generateMediaService.GenerateMediaAsyncException;
            }

            if (this._worker.CancellationPending)
            {
                return;
            }

            // Folders that do not exist are skipped without error.
            foreach (var folder in folders)
            {
                if (Directory.Exists(folder))
                {
                    generateMediaService.CopyFolder(folder, this._componentFilesList.ComponentID, this._componentFilesList.ComponentType, ignoredRelativeDirectories, isBDataSystem, bdataDir);
                }
            }

            // The file returned by CreatePluginsControlFile is not kept; only CopyPluginsControl
            // then writes to destFolder.
            if (!string.IsNullOrEmpty(libraryId) && pluginsProductKey != null && pluginsProductKey.Count > 0)
            {
                PluginDataService.CreatePluginsControlFile(libraryId, pluginsProductKey);
                PluginDataService.CopyPluginsControl(destFolder);
            }

            // Errors are checked before cancellation, so a failure during copying surfaces even if
            // cancel was also requested.
            if (generateMediaService.GenerateMediaAsyncException != null)
            {
                throw generateMediaService.GenerateMediaAsyncException;
            }

            if (this._worker.CancellationPending)
            {
                return;
            }

            // Packing runs last, and its own captured failure is thrown after it returns.
            generateMediaService.PackMedia();
            if (generateMediaService.GenerateMediaAsyncException != null)
            {
                throw generateMediaService.GenerateMediaAsyncException;
            }
        }

        /// <summary>
        /// Picks the working list's entries whose MD5 appears in the given delta and saves them as
        /// the cached list under the RequestId.
        /// </summary>
        public void SetUploadedItems(List<ComponentFile> componentFilesNotUploaded)
        {
            // GroupJoin by MD5 then SelectMany keeps only working-list entries with a match; for
            // example, delta MD5s {A, C} against working files with A, B, C give the entries for A
            // and C. MD5Comparer then removes duplicates.
            var componentFilesUploaded = componentFilesNotUploaded.GroupJoin(this._componentFilesList.ComponentFiles, a => a.MD5, f => f.MD5, (a, lf) => new { a, lf })
                                                .SelectMany(l => l.lf, (l, f) => f).Distinct(new MD5Comparer()).ToList();

            var componentFilesList = new ComponentFilesList
            {
                RequestId = this._componentFilesList.RequestId,
                PublicationId = this._componentFilesList.PublicationId,
                ComponentType = this._componentFilesList.ComponentType,
                ComponentID = this._componentFilesList.ComponentID,
                Name = this._componentFilesList.Name,
                SourceFolder = this._componentFilesList.SourceFolder,
                BasePath = this._componentFilesList.BasePath,
                ComponentFiles = componentFilesUploaded
            };

            // Written under the current RequestId, the name RequestFilesToUpload looks up in the
            // component folder.
            componentFilesList.SaveControlList(BASETEMPFOLDER, this._componentFilesList.RequestId.ToString());
        }

        /// <summary>
        /// Writes upload end, files sent, size sent and the publication log entry; called with no
        /// argument, it logs zero files and zero size.
        /// </summary>
        private void RegisterUploadLogs(List<ComponentFile> componentFiles = null)
        {
            List<ComponentFile> componentFilesNotUploaded = new List<ComponentFile>();

            // ToList copies the input, so the caller's list is not changed here.
            if (componentFiles != null)
            {
                componentFilesNotUploaded = componentFiles.ToList();
            }

            long filesLength = 0;

            if (componentFilesNotUploaded != null && componentFilesNotUploaded.Count > 0)
            {
                // Same string-to-long pairwise sum as in the copy step. The sum covers every file
                // passed in, uploaded or not, while FilesSent below counts only the entries whose
                // Uploaded flag is set.
                filesLength = long.Parse(componentFilesNotUploaded.Select(e => e.Lenght).Aggregate((i, j) => (long.Parse(i) + long.Parse(j)).ToString()));
            }

            //Registrando log de envio
            this._publisherLogHelper.Register(eLogDataType.UploadEnd);
            // Update, not Register, is used for these two values, unlike the copy step.
            this._publisherLogHelper.Update(eLogDataType.FilesSent, componentFilesNotUploaded.Where(c => c.Uploaded).Count());
            this._publisherLogHelper.Update(eLogDataType.SizeFileSent, filesLength);
            this._publicationLogsProvider.InsertPublicationLog(ePublicationLogTypes.UploadEnd, componentFilesNotUploaded.Where(f => f.Uploaded).Count().ToString());
        }

        /// <summary>
        /// Reports whether the file starts with the UTF-8 byte order mark EF BB BF.
        /// </summary>
        private bool IsUtf8Bom(string filename)
        {
            var file = new Byte[4];
            using (var f = new System.IO.FileStream(filename, System.IO.FileMode.Open))
            {
                // Only the first three of the four buffer bytes are compared; a file shorter than
                // three bytes leaves zeros and yields false.
                f.Read(file, 0, 4);
            }

            if (file[0] == 0xEF && file[1] == 0xBB && file[2] == 0xBF)
            {
                return true;
            }

            return false;
        }
    }
}
