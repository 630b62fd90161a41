/*
 * Runs one component publication on a BackgroundWorker. It builds a control list of the files in a
 * source folder, copies and zips them into a per-component folder under BASETEMPFOLDER, and
 * registers a request GUID with RequestDeltaRepository to learn which files the server still
 * needs. It then uploads those files and finally uploads a zipped ControlList.xml before cleaning
 * up. All steps share the worker, its DoWorkEventArgs and one PublicationProgressInfo, and most
 * return early once cancellation is pending. The current ComponentFilesList held by the instance
 * is read or extended by almost every method, so the order matters: CreateControlList sets
 * BasePath before RunTempCopy uses it, and InsertRequestId sets the RequestId that
 * RequestFilesToUpload and the saved delta files depend on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Infrastructure;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using Zentato.Publication.Entities;
using Zentato.Publication.Enums;
using Zentato.Publication.Helpers;
using Zentato.Publication.Process;
using Zentato.Publication.Repositories;
using Zentato.Publication.Resources;
using SymeZa;
using SymeZa.MD5;
using SelroLin.Components.Enums;
using SelroLin.Components.Extensions;
using SelroLin.Components.Helpers;
using SelroLin.ExceptionHandler.CustomExceptions;
using SelroLin.Restore;
using Zentato.Upload;
using Zentato.Upload.Entities;
using Zentato.Safety.IO;
using Zentato.Safety.IO.Extensions;
using Zentato.Safety.IO.Components;
using Zentato.BData.LinqToXml;
using Component = Zentato.Entities.Component;
using Zentato.Entities.Log.Enums;

namespace Zentato.Publication
{
    public class PublicationService
    {
        /// <summary>
        /// Root of every per-component path. Because it is a mutable public static, a change
        /// affects all instances constructed afterwards, but not the paths already computed in an
        /// existing constructor.
        /// </summary>
        public static string BASETEMPFOLDER = Path.Combine(Path.GetTempPath(), "Publisher");


        /// <summary>
        /// File names placed under BASETEMPFOLDER\&lt;component name&gt; to form the control list,
        /// log and delta paths.
        /// </summary>
        public const string CONTROLLIST = "ControlList.xml";
        public const string LOGFILENAME = "publication.log";
        public const string DELTALIST = "DeltaList.xml";

        private const string WEBAPIUSER = "WEBAPI_USER_PLACEHOLDER";
        private const string WEBAPIPSWD = "WEBAPI_PASSWORD_PLACEHOLDER";

        #region Properties

        /// <summary>
        /// The worker, its event args and the progress info are handed unchanged to every process
        /// object, so they all report progress and check cancellation on the same worker.
        /// </summary>
        private BackgroundWorker _worker;
        private DoWorkEventArgs _eventWorker;
        private PublicationProgressInfo _progressInfo;

        /// <summary>
        /// Fixed in the constructor from the list's Name; replacing ComponentFilesList later does
        /// not move these paths.
        /// </summary>
        private string _controlListPath;
        private string _deltaPath;

        private ComponentFilesList _componentFilesList;

        private ProductRepository _productRepository;
        private PublicationsRepository _publicationsRepository;

        private PublisherLogHelper _publisherLogHelper;

        /// <summary>
        /// Each read builds a new handler. Credentials are attached when either the user or the
        /// password is non-empty; when both are empty, Credentials stays null.
        /// </summary>
        private HttpClientHandler _handler
        {
            get
            {
                var user = WEBAPIUSER;
                var password = WEBAPIPSWD;

                NetworkCredential credentials = null;
                if (!String.IsNullOrEmpty(user) || !String.IsNullOrEmpty(password))
                    credentials = new NetworkCredential(user, password);

                var handler = new HttpClientHandler
                {
                    Credentials = credentials
                };

                return handler;
            }
        }

        /// <summary>
        /// Both properties expose the same field, so a list assigned through ComponentFilesList is
        /// also what ComponentInfo returns.
        /// </summary>
        public ComponentFilesList ComponentInfo { get { return _componentFilesList; } }

        public ComponentFilesList ComponentFilesList { get { return _componentFilesList; } set { _componentFilesList = value; } }

        public PublisherLogHelper PublisherLogHelper { get { return _publisherLogHelper; } }

        /// <summary>
        /// Filled by RequestFilesToUpload, either from a saved delta file or from the server's
        /// answer.
        /// </summary>
        public List<ComponentFile> DeltaFiles { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// worker, e and progressInfo are checked for null, but componentFileList is not; a null
        /// list fails as soon as its Name is read when the paths are built.
        /// </summary>
        public PublicationService(BackgroundWorker worker, DoWorkEventArgs e, PublicationProgressInfo progressInfo, ComponentFilesList componentFileList)
        {
            if (worker == null || e == null || progressInfo == null)
                throw new ArgumentException("All parameters must be not null");

            _worker = worker;
            _eventWorker = e;
            _progressInfo = progressInfo;
            _progressInfo.Action = ePublicationSteps.Starting;
            // Progress is reported at 100 with the Starting step before any work, so listeners see
            // the step change immediately.
            _worker.ReportProgress(100, _progressInfo);

            _componentFilesList = componentFileList;
            _controlListPath = Path.Combine(BASETEMPFOLDER, _componentFilesList.Name, CONTROLLIST);
            _deltaPath = Path.Combine(BASETEMPFOLDER, _componentFilesList.Name, DELTALIST);
            _publisherLogHelper = new PublisherLogHelper(Path.Combine(BASETEMPFOLDER, _componentFilesList.Name, LOGFILENAME));

            // The handler property is read once here, so both repositories share one requester and
            // one handler.
            var requester = new WebApiRequester(eMediaType.Json, _handler);
            _productRepository = new ProductRepository(requester);
            _publicationsRepository = new PublicationsRepository(requester);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Reads the RequestId from the control list on disk, not from memory, so that file must
        /// already have been saved under BASETEMPFOLDER\&lt;name&gt;.
        /// </summary>
        public void UpdateDeltaStatus()
        {
            var actualControlList = XmlObjectSerializer<ComponentFilesList>.Load(Path.Combine(BASETEMPFOLDER, _componentFilesList.Name, CONTROLLIST));

            RequestDeltaRepository.FinishDelta(actualControlList.RequestId);
        }

        /// <summary>
        /// Replaces the in-memory list wholesale with the saved one; a missing file raises
        /// FileNotFoundException carrying the control list name.
        /// </summary>
        public void LoadControlList()
        {
            if (!File.Exists(_controlListPath))
                throw new FileNotFoundException("Not found file", CONTROLLIST);

            _componentFilesList = XmlObjectSerializer<ComponentFilesList>.Load(_controlListPath);
        }

        /// <summary>
        /// A file named after the RequestId in the component folder holds a delta saved earlier. If
        /// it exists, its files are reused and the server is not asked again, which lets an
        /// interrupted publication resume.
        /// </summary>
        public void RequestFilesToUpload()
        {
            _progressInfo.Action = ePublicationSteps.ConnectingOnServices;
            _worker.ReportProgress(100, _progressInfo);

            var deltaPath = Path.Combine(BASETEMPFOLDER, _componentFilesList.Name, _componentFilesList.RequestId.ToString());

            if (File.Exists(deltaPath))
            {
                var actualControlList = XmlObjectSerializer<ComponentFilesList>.Load(deltaPath);
                DeltaFiles = actualControlList.ComponentFiles;
                return;
            }

            var componentFilesReturned = RequestDeltaRepository.GetDelta(_componentFilesList.RequestId, _worker, _eventWorker);

            // On cancellation, DeltaFiles keeps its previous value and nothing is saved.
            if (_worker.CancellationPending) return;

            // The server's answer is kept as DeltaFiles, then SetUploadedItems saves the matching
            // local entries under the RequestId.
            DeltaFiles = componentFilesReturned;
            SetUploadedItems(DeltaFiles);
        }

        /// <summary>
        /// Each call generates a fresh GUID, so calling it twice registers two separate requests
        /// with the current file list.
        /// </summary>
        public void InsertRequestId()
        {
            _progressInfo.Action = ePublicationSteps.ConnectingOnServices;
            _worker.ReportProgress(100, _progressInfo);
            _componentFilesList.RequestId = Guid.NewGuid().ToString();
            RequestDeltaRepository.InsertRequest(_componentFilesList.RequestId, ComponentFilesList.ComponentFiles);
        }

        /// <summary>
        /// Invalid file names abort with InvalidNamesException before any folder or log entry is
        /// touched.
        /// </summary>
        public void CreateControlList(string sourceFolder)
        {
            _progressInfo.Action = ePublicationSteps.CheckingFiles;

            var invalidFiles = new DirectoryInfo(sourceFolder).GetInvalidFilesInDirectory(_componentFilesList.Constrains.InvalidCharacters);
            if (invalidFiles != null && invalidFiles.Count() > 0)
                throw new InvalidNamesException(invalidFiles);


            // The generated folder name has the form yyyy-MM-dd_HH-mm-ss. It is only used when
            // BasePath is still empty, so a caller-supplied BasePath wins.
            var lastDirName = DateTime.Now.ToString("yyyy-MM-dd") + "_" + DateTime.Now.ToString("HH-mm-ss");
            var pathComponent = Path.Combine(BASETEMPFOLDER,
                                                _componentFilesList.Name,
                                                lastDirName);

            if (string.IsNullOrEmpty(_componentFilesList.BasePath))
                _componentFilesList.BasePath = pathComponent;

            _publisherLogHelper.Register(eLogDataType.BeforeCreatingControlList);
            // The result is used directly; on cancellation the files are not added to the list.
            var files = new ControlListProcess(_worker, _eventWorker, _progressInfo).CreateAsync(sourceFolder);

            if (_worker.CancellationPending) return;

            // The files are appended to whatever the list already holds.
            _componentFilesList.AddComponentFiles(files);
        }

        /// <summary>
        /// Same sequence as CreateControlList, except the file scan is done by
        /// SystemControlListProcess with the BData flag.
        /// </summary>
        public void CreateSystemControlList(string sourceFolder, bool isBDataSystem)
        {
            _progressInfo.Action = ePublicationSteps.CheckingFiles;

            var invalidFiles = new DirectoryInfo(sourceFolder).GetInvalidFilesInDirectory(_componentFilesList.Constrains.InvalidCharacters);
            if (invalidFiles != null && invalidFiles.Count() > 0)
                throw new InvalidNamesException(invalidFiles);


            var lastDirName = DateTime.Now.ToString("yyyy-MM-dd") + "_" + DateTime.Now.ToString("HH-mm-ss");
            var pathComponent = Path.Combine(BASETEMPFOLDER,
                                                _componentFilesList.Name,
                                                lastDirName);

            if (string.IsNullOrEmpty(_componentFilesList.BasePath))
                _componentFilesList.BasePath = pathComponent;

            _publisherLogHelper.Register(eLogDataType.BeforeCreatingControlList);
            var files = new SystemControlListProcess(_worker, _eventWorker, _progressInfo, isBDataSystem).CreateAsync(sourceFolder);

            if (_worker.CancellationPending) return;

            _componentFilesList.AddComponentFiles(files);
        }

        /// <summary>
        /// Files come from the list passed in, but the zipped copies go to this instance's
        /// BasePath, not the parameter's. Progress restarts at 0 for the copy step.
        /// </summary>
        public void RunTempCopy(ComponentFilesList componentFilesList, string sourceFolder)
        {
            _progressInfo.Action = ePublicationSteps.CopyingFiles;
            _worker.ReportProgress(0, _progressInfo);

            new CopyProcess(_worker, _eventWorker, _progressInfo).PublicationZipCopyFilesAsync(componentFilesList.ComponentFiles, sourceFolder, _componentFilesList.BasePath);

            // Lenght is a string, so the sum is built by parsing each pair and formatting the
            // total back to text before a final parse. A file list of "10", "20" and "5" gives
            // "30", then "35", and so on. Int64.Parse throws if any length is not an integer. The
            // Count check is needed because Aggregate without a seed throws on an empty sequence.
            var totalZippedSize = componentFilesList.ComponentFiles.Count > 0
                                ? Int64.Parse(componentFilesList.ComponentFiles.Select(e => e.Lenght).Aggregate((i, j) => (Int64.Parse(i) + Int64.Parse(j)).ToString()))
                                : 0L;
            // Count and total size are written to the publication log after the copy step.
            _publisherLogHelper.Register(eLogDataType.CopyFilesCount, componentFilesList.ComponentFiles.Count);
            _publisherLogHelper.Register(eLogDataType.TotalZippedSize, totalZippedSize);

        }

        /// <summary>
        /// Same as RunTempCopy, but the copy runs through SystemCopyProcess with the BData flag and
        /// folder.
        /// </summary>
        public void RunSystemTempCopy(ComponentFilesList componentFilesList, string sourceFolder, List<string> ignoredRelativeDirectories, bool isBDataSystem, string bdataDir)
        {
            _progressInfo.Action = ePublicationSteps.CopyingFiles;
            _worker.ReportProgress(0, _progressInfo);
                        
            new SystemCopyProcess(_worker, _eventWorker, _progressInfo, isBDataSystem, bdataDir).PublicationZipCopyFilesAsync(componentFilesList.ComponentFiles, sourceFolder, _componentFilesList.BasePath);

            // Same string-based total as in RunTempCopy: a non-numeric length throws. An empty list
            // is logged as zero.
            var totalZippedSize = componentFilesList.ComponentFiles.Count > 0
                                ? Int64.Parse(componentFilesList.ComponentFiles.Select(e => e.Lenght).Aggregate((i, j) => (Int64.Parse(i) + Int64.Parse(j)).ToString()))
                                : 0L;
            _publisherLogHelper.Register(eLogDataType.CopyFilesCount, componentFilesList.ComponentFiles.Count);
            _publisherLogHelper.Register(eLogDataType.TotalZippedSize, totalZippedSize);
        }

        /// <summary>
        /// Builds one component entry per given path with a new ControlListProcess each time and
        /// appends it; the paths are not checked for existence here.
        /// </summary>
        public void AddLibraryFilesToComponentList(List<string> filesPath)
        {

            foreach (var path in filesPath)
            {

                var file = new FileInfo(path);
                var componentFile = new ControlListProcess(_worker, _eventWorker, _progressInfo).CreateLibraryFileAsync(file);
                _componentFilesList.AddComponentFile(componentFile);
            }
        }

        /// <summary>
        /// When the list is null or empty, or every file is already marked uploaded, only the
        /// after-upload log is written. Because it is called without files, it logs zero files and
        /// zero size.
        /// </summary>
        public void RunUpload(ComponentFilesList componentFilesList)
        {
            _progressInfo.Action = ePublicationSteps.UploadingFiles;
            _worker.ReportProgress(0, _progressInfo);

            if (componentFilesList.ComponentFiles == null || componentFilesList.ComponentFiles.Count() <= 0
               || componentFilesList.ComponentFiles.Where(f => f.Uploaded == false).Count() <= 0)
            {
                RegisterUploadLogs();
                return;
            }

            // Snapshot taken before the upload starts, so the log later covers only the files this
            // run attempted.
            var componentFilesNotUploaded = componentFilesList.ComponentFiles.Where(f => f.Uploaded == false).ToList();

            var uploadPublication = new UploadPublicationService(_worker, _eventWorker, _progressInfo);
            _publisherLogHelper.Register(eLogDataType.BeforeUploadFiles);
            uploadPublication.Start(componentFilesList);

            // Logs the snapshot: the count is the entries now flagged Uploaded, while the size
            // sums the lengths of all entries in the snapshot.
            RegisterUploadLogs(componentFilesNotUploaded);

            // Saved under the RequestId before any stored async exception is rethrown, so the
            // progress state survives a failed upload.
            uploadPublication.ComponentFilesList.SaveControlList(BASETEMPFOLDER, uploadPublication.ComponentFilesList.RequestId.ToString());

            if (uploadPublication.UploadAsyncException != null) throw uploadPublication.UploadAsyncException;
        }

        /// <summary>
        /// The working folder is named after the real RequestId, which is read before RequestId is
        /// overwritten with "0". The saved list therefore carries "0" while living under the old
        /// id's folder.
        /// </summary>
        public void UploadControlList(ComponentFilesList componentInfo, string containerList)
        {
            _progressInfo.Action = ePublicationSteps.Finalizing;
            // The step is set but not reported here.
            var basePath = Path.Combine(BASETEMPFOLDER, componentInfo.RequestId);

            componentInfo.RequestId = "0";
            componentInfo.SaveControlList(basePath, CONTROLLIST);

            // The following paths assume SaveControlList wrote to
            // <basePath>\<Name>\ControlList.xml.
            var folderControlList = Path.Combine(basePath, componentInfo.Name);

            var controlListPath = Path.Combine(folderControlList, CONTROLLIST);

            var zippedName = CONTROLLIST + ".zip";
            var zippedControlListPath = Path.Combine(folderControlList, zippedName);

            // A stale zip is removed first so Zip.Compactar always produces a fresh archive.
            if (File.Exists(zippedControlListPath))
                File.Delete(zippedControlListPath);

            Zip.Compactar(controlListPath, zippedControlListPath);

            // The zip is uploaded into containerList as a blob named by PublicationId. Both the
            // zip and the XML are deleted afterwards, so only the uploaded copy remains.
            var uploadService = new UploadService(null, null, null);
            uploadService.UploadFile(new UploaderItem
            {
                Container = containerList,
                BlobName = componentInfo.PublicationId.ToString(),
                Name = zippedName,
                BasePath = folderControlList,
                RelativePath = ""
            });

            File.Delete(zippedControlListPath);
            File.Delete(controlListPath);
        }

        /// <summary>
        /// Deletes the component's control list, then the BasePath folder and its parent. For a
        /// BasePath generated by CreateControlList, that parent is BASETEMPFOLDER\&lt;name&gt;,
        /// which also holds logs and delta files.
        /// </summary>
        public void CleanTempFolder()
        {
            File.Delete(_controlListPath);

            var dirInfo = new DirectoryInfo(_componentFilesList.BasePath);

            // With no BasePath folder, the parent is left untouched.
            if (!dirInfo.Exists) return;

            // Any failure while deleting the folders is swallowed, so cleanup never stops the
            // caller.
            try
            {
                dirInfo.Delete(true);
                dirInfo.Parent.Delete(true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Recursively removes the BData staging folder if it exists; a missing folder is not an
        /// error.
        /// </summary>
        public void CleanBDataTempFolder(string bdataDir)
        {
            if (Directory.Exists(bdataDir))
                Directory.Delete(bdataDir, true);
        }

        /// <summary>
        /// Makes every file under systemPath writable and decrypts encrypted ones in place. It
        /// throws DirectoryNotFoundException for a missing folder.
        /// </summary>
        public void PreparingFiles(string systemPath)
        {
            _progressInfo.Action = ePublicationSteps.PreparingFiles;
            _worker.ReportProgress(100, _progressInfo);

            var dirInfo = new DirectoryInfo(systemPath);
            if (!dirInfo.Exists)
                throw new DirectoryNotFoundException("Invalid directory");

            var files = dirInfo.GetFiles("*.*", SearchOption.AllDirectories).ToList();
            if (files == null || files.Count == 0) return;

            // RemoveIncorrectFiles may drop entries from the list, which is why the count is
            // checked again below.
            ConfigFileHelper.GetInstance().RemoveIncorrectFiles(files, dirInfo.FullName, _componentFilesList.ComponentID.ToString(), _componentFilesList.ComponentType);

            if (files.Count == 0) return;
            
            var fileCount = files.Count;
            var count = 0;
            foreach (var file in files)
            {
                if (_worker.CancellationPending) return;

                // Percent before each file: with 4 files the reports are 0, 25, 50 and 75, so the
                // loop never reports 100.
                _worker.ReportProgress(count++ * 100 / fileCount);

                // Refresh reloads the cached attributes before IsReadOnly is read, and again after
                // clearing it so the decryption check sees the current state.
                file.Refresh();
                if (file.IsReadOnly)
                {
                    file.IsReadOnly = false;
                    file.Refresh();
                }

                if (file.IsEncrypted())
                    new FileDecryptor(file).Decrypt();

            }
        }

        /// <summary>
        /// Copies every file with a BData extension from systemDir into bdataDir, converts each
        /// copy in place with XDocumentSerializer, and appends one entry per converted file to the
        /// control list.
        /// </summary>
        public void CreateBDataControlList(string systemDir, string bdataDir)
        {
            _progressInfo.Action = ePublicationSteps.ProcessingFiles;
            _worker.ReportProgress(100, _progressInfo);

            var dirInfo = new DirectoryInfo(systemDir);
            if (!dirInfo.Exists)
                throw new DirectoryNotFoundException("Invalid system directory");

            var files = new List<FileInfo>();
            // One search per extension; the results are not de-duplicated, so a file matched by
            // two patterns is listed twice.
            foreach (var e in BDataHelper.Extensions)
            {
                var returnedFiles = dirInfo.GetFiles(string.Format("*{0}", e), SearchOption.AllDirectories);
                if (returnedFiles != null && returnedFiles.Length > 0)
                    files.AddRange(returnedFiles);
            }

            // The staging folder is wiped first because File.Copy below does not overwrite
            // existing files.
            CleanBDataTempFolder(bdataDir);
                        
            var fileCount = 0;
            var listFiles = new List<ComponentFile>();
            foreach (var file in files)
            {
                // On cancellation the loop breaks, but the files converted so far are still added
                // to the list after it.
                if (_worker.CancellationPending)
                    break;
                _worker.ReportProgress(fileCount++ * 100 / files.Count);

                // internalPath joins GetLastPath of the system folder with the file's folder
                // relative to it. The same string is both the subfolder under bdataDir and the
                // entry's RelativePath, so the two stay aligned.
                var internalPath = SelroLin.Components.Helpers.PathHelper.CombineUrl(SelroLin.Components.Helpers.PathHelper.GetLastPath(dirInfo.FullName), SelroLin.Components.Helpers.PathHelper.GetRelativePath(dirInfo.FullName, Path.GetDirectoryName(file.FullName)));

                var dir = new DirectoryInfo(Path.Combine(bdataDir, internalPath));

                var convertedFile = new FileInfo(Path.Combine(dir.FullName, file.Name));

                if (!dir.Exists)
                    dir.Create();
                 
                File.Copy(file.FullName, convertedFile.FullName);
                // Source and destination are the same file, so the copy is converted in place.
                // Length and MD5 below are therefore taken from the converted file, not the
                // original.
                XDocumentSerializer.Convert(convertedFile.FullName, convertedFile.FullName);

                listFiles.Add(new ComponentFile
                {
                    Name = convertedFile.Name,
                    ZippedName = convertedFile.Name + ".zip",
                    Lenght = convertedFile.Length.ToString(),
                    RelativePath = internalPath,
                    MD5 = MD5.CalcularStringMD5(convertedFile.FullName),
                    Uploaded = false,
                    FileIsToUpdate = true
                });

            }            

            _componentFilesList.AddComponentFiles(listFiles);
        }

        /// <summary>
        /// Does nothing when libraryId is empty or no plugin keys are given; otherwise it appends
        /// the plugins control file entry.
        /// </summary>
        public void AddPluginsControl(string libraryId, List<string> pluginsProductKey)
        {
            if (String.IsNullOrEmpty(libraryId) || pluginsProductKey == null || pluginsProductKey.Count <= 0)
                return;

            var componentFilePluginsControl = PluginDataService.CreatePluginsControlFile(libraryId, pluginsProductKey);
            _componentFilesList.AddComponentFile(componentFilePluginsControl);
        }

        public void FixEncrypPluginMD5()
        {
            PluginDataService.FixEncryptPluginMD5(_componentFilesList);
        }

        public void FixPluginFiles()
        {
            PluginDataService.FixPluginFiles(_componentFilesList);
        }

        /// <summary>
        /// Publishes the current files under the component linked to productId, a separate list
        /// that shares this instance's BasePath, SourceFolder and the same ComponentFiles list
        /// reference. It throws SingleMessageException when no related component exists.
        /// </summary>
        public ComponentFilesList SendWildCard(string sourceFolder, int productId)
        {
            var productRelatedComponent = _publicationsRepository.GetProductRelatedComponentByProductID(productId);

            if (productRelatedComponent == null)
                throw new SingleMessageException(PublicationResources.NotExistComponent);

            var componentControlList = new ComponentFilesList();
            componentControlList.Name = productRelatedComponent.Name;
            componentControlList.ComponentID = productRelatedComponent.ComponentId;

            var componentType = _publicationsRepository.GetComponentType(productRelatedComponent.ComponentId);
            componentControlList.ComponentType = componentType.Name;
            componentControlList.BasePath = _componentFilesList.BasePath;
            componentControlList.ComponentFiles = _componentFilesList.ComponentFiles;
            componentControlList.SourceFolder = _componentFilesList.SourceFolder;


            var controlListFolder = Path.Combine(BASETEMPFOLDER, componentControlList.Name);
            if (!Directory.Exists(controlListFolder))
                Directory.CreateDirectory(controlListFolder);

            // This list is saved to BASETEMPFOLDER\<related component name>\ControlList.xml before
            // WildcardService is built from it.
            var componentControlListPath = Path.Combine(controlListFolder, CONTROLLIST);
            XmlObjectSerializer<ComponentFilesList>.Save(componentControlList, componentControlListPath);

            var wildcardService = new WildcardService(componentControlList);

            wildcardService.CopyIntegrationFile();

            //Insert Delta
            componentControlList.RequestId = Guid.NewGuid().ToString();
            RequestDeltaRepository.InsertRequest(componentControlList.RequestId, componentControlList.ComponentFiles);

            //Request Delta
            var componentFilesReturned = RequestDeltaRepository.GetDelta(componentControlList.RequestId, _worker, _eventWorker);

            // Returns null on cancellation. At that point the request has been inserted, but
            // FinishDelta has not been called and the integration file has not been uploaded.
            if (_worker.CancellationPending)
                return null;

            wildcardService.UploadIntegrationFile();

            RequestDeltaRepository.FinishDelta(componentControlList.RequestId);

            // The files returned by GetDelta are not used; only the sequence insert, get, upload,
            // finish matters here.
            return componentControlList;
        }

        /// <summary>
        /// Builds offline media in stages. After each stage it rethrows any exception stored by
        /// GenerateMediaService and stops on cancellation, so packing only runs when every earlier
        /// stage finished.
        /// </summary>
        public void GenerateMedia(string destFolder, List<string> folders, LicenseProduct product, string currentVersion, string libraryId, List<string> pluginsProductKey, List<string> ignoredRelativeDirectories, bool isBDataSystem, string bdataDir)
        {

            var generateMediaService = new GenerateMediaService(destFolder, product, _worker, _eventWorker, _progressInfo);

            generateMediaService.DownloadCompatibleComponents(product.Id, currentVersion);

            if (generateMediaService.GenerateMediaAsyncException != null) throw generateMediaService.GenerateMediaAsyncException;
            if (_worker.CancellationPending) return;

            // Folders that do not exist are skipped silently.
            foreach (var path in folders)
            {
                if (Directory.Exists(path))
                    generateMediaService.CopyFolder(path, _componentFilesList.ComponentID, _componentFilesList.ComponentType, ignoredRelativeDirectories, isBDataSystem, bdataDir);
            }

            if (!String.IsNullOrEmpty(libraryId) && pluginsProductKey != null && pluginsProductKey.Count > 0)
            {
                PluginDataService.CreatePluginsControlFile(libraryId, pluginsProductKey);
                PluginDataService.CopyPluginsControl(destFolder);
            }

            if (generateMediaService.GenerateMediaAsyncException != null) throw generateMediaService.GenerateMediaAsyncException;
            if (_worker.CancellationPending) return;

            generateMediaService.PackMedia();
            if (generateMediaService.GenerateMediaAsyncException != null) throw generateMediaService.GenerateMediaAsyncException;
        }

        /// <summary>
        /// Finds the local entries whose MD5 matches a file the server returned and keeps one per
        /// MD5. For example, two local copies with hash x and a server entry with x give one entry.
        /// The result is saved under the RequestId; the in-memory list is not changed.
        /// </summary>
        public void SetUploadedItems(List<ComponentFile> componentFilesNotUploaded)
        {
            var componentFilesUploaded = (from a in componentFilesNotUploaded
                                          join f in _componentFilesList.ComponentFiles on a.MD5 equals f.MD5 into lf
                                          from l in lf
                                          select l).Distinct(new MD5Comparer()).ToList();

            var newComponentFilesList = new ComponentFilesList()
            {
                RequestId = _componentFilesList.RequestId,
                PublicationId = _componentFilesList.PublicationId,
                ComponentType = _componentFilesList.ComponentType,
                ComponentID = _componentFilesList.ComponentID,
                Name = _componentFilesList.Name,
                SourceFolder = _componentFilesList.SourceFolder,
                BasePath = _componentFilesList.BasePath,
                ComponentFiles = componentFilesUploaded,
            };

            newComponentFilesList.SaveControlList(BASETEMPFOLDER, _componentFilesList.RequestId.ToString());
        }

        /// <summary>
        /// Called without files, it logs zero count and zero size. The count uses the Uploaded
        /// flag, while the size sums every given entry.
        /// </summary>
        private void RegisterUploadLogs(List<ComponentFile> componentFiles = null)
        {
            var uploadedItems = new List<ComponentFile>();

            if (componentFiles != null)
                uploadedItems = componentFiles.ToList();

            Int64 uploadedItemsSize = 0;
            // Aggregate without a seed throws on an empty list, hence the Count guard. A
            // non-numeric Lenght makes Int64.Parse throw here.
            if (uploadedItems != null && uploadedItems.Count > 0)
                uploadedItemsSize = Int64.Parse(uploadedItems.Select(e => e.Lenght.ToString()).Aggregate((i, j) => (Int64.Parse(i) + Int64.Parse(j)).ToString()));

            _publisherLogHelper.Register(eLogDataType.AfterUploadFiles);
            _publisherLogHelper.Update(eLogDataType.UploadedFilesCount, uploadedItems.Where(c => c.Uploaded == true).Count());
            _publisherLogHelper.Update(eLogDataType.UploadedFilesSize, uploadedItemsSize);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Reads up to the first four bytes and compares the first three to the UTF-8 byte order
        /// mark. A file shorter than three bytes leaves zeros in the buffer and yields false, and a
        /// missing file throws from FileMode.Open.
        /// </summary>
        private bool IsUtf8Bom(string filename)
        {
            byte[] bom = new byte[4];
            using (var file = new FileStream(filename, FileMode.Open))
            {
                file.Read(bom, 0, 4);
            }

            if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion Private Methods

    }
}
