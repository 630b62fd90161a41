/*
 * Does the updater's disk work: it loads and saves XML-serialized objects, decides whether an
 * earlier download is still usable, drops download items whose local MD5 already matches, copies
 * install files while reporting progress, unpacks downloaded archives and clears temp and product
 * folders. The shared UpdateConfig supplies the installed product path, the temp path and the
 * package list. HasDownloadedUpdate writes ProductTempPath into that config, and CreateUpdateFlag
 * and UnzipFile read it from there. Copy progress lives in one InstallProgressInfo and goes out
 * through the action set by SetReportInstallationProgressAction. Most delete helpers swallow
 * errors, so cleanup goes on past locked or missing entries.
 */
using System.IO;
using System.Xml.Serialization;
using Serilog;
using System;
using System.Collections.Generic;
using SelroLin.Application.Exceptions;
using SelroLin.Application.Exceptions.Errors;
using SelroLin.Model.Download.Entities;
using System.Linq;
using System.Threading;
using SymeZa.MD5;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Progress;
using SelroLin.Application.Resources;
using System.Xml.Linq;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Extensions;
using SelroLin.Model.Updates.Entities;

namespace SelroLin.Application.Services
{
    internal sealed class IOService : IIOService
    {
        /// <summary>
        /// Supplies paths and packages; HasDownloadedUpdate also writes its ProductTempPath.
        /// </summary>
        private readonly UpdateConfig _updateConfig;
        /// <summary>
        /// Appended to the installed product path. The result is compared with the done file's
        /// ZentatoSource and written as the source value in the flag file.
        /// </summary>
        private const string PROGRAMBINFOLDER = "Program\\bin\\";
        /// <summary>
        /// DONE names the marker file that HasDownloadedUpdate reads. The names after it build the
        /// flag XML, shaped like &lt;source
        /// value="...\Program\bin\"&gt;&lt;Requirements&gt;&lt;Materials
        /// GerarCache="true"/&gt;&lt;/Requirements&gt;&lt;/source&gt;.
        /// </summary>
        private const string DONE = "done";
        private const string SOURCE = "source";
        private const string VALUE = "value";
        private const string REQUIREMENTS = "Requirements";
        private const string MATERIALS = "Materials";
        private const string GERARCACHE = "GerarCache";
        private const string FLAGFILE = "install_done.xml";

        /// <summary>
        /// Stays null until SetReportInstallationProgressAction is called; CopyAllFiles invokes it
        /// with ?., so with no action set, copying runs without reports.
        /// </summary>
        public Action<InstallProgressInfo> ReportInstallationProgressAction { get; private set; } = null;
        /// <summary>
        /// Advanced once for each item that RemoveExistingDownloaderItemsOnDestination finds
        /// already on disk.
        /// </summary>
        private UpdaterListProgressInfo _updaterListProgressInfo = new UpdaterListProgressInfo(0);
        /// <summary>
        /// One instance reused across calls; CopyAllFiles resets its total, current item and
        /// description at the start of each run.
        /// </summary>
        private InstallProgressInfo _installProgressInfo = new InstallProgressInfo(0);


        public IOService(UpdateConfig updateConfig)
        {
           _updateConfig = updateConfig;
        }

        public void SetReportInstallationProgressAction(Action<InstallProgressInfo> action)
        {
            ReportInstallationProgressAction = action;
        }

        /// <summary>
        /// Opens the file read-only while still letting other readers share it, and deserializes it
        /// as T. A missing file makes the FileStream constructor throw before the try.
        /// Deserialization errors reach the caller. InstallationService calls this with T =
        /// XElement to read version files.
        /// </summary>
        public T Load<T>(string fileName)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            using (FileStream fsIn = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                try
                {
                    return (T)xmlSerializer.Deserialize(fsIn);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// FileMode.Create truncates any existing file. On IOException, such as the file being held
        /// by another process, it waits 3000 ms and tries again, for up to 5 attempts. That makes
        /// at most 4 waits, 12 s in total, before the last IOException is rethrown. Other exception
        /// types propagate on the first failure.
        /// </summary>
        public void Save<T>(T obj, string fileName)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            bool success = false;
            int attempts = 5;
            int initialWaitMs=3000;

            for (int i = 0; i < attempts && !success; i++)
            {
                try
                {
                    using (FileStream fsIn = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                    {
                        xmlSerializer.Serialize(fsIn, obj);
                        success = true; // Marca como sucesso quando não ocorre exceção
                    }
                }
                catch (IOException)
                {
                    if (i < attempts - 1)
                    {
                        Thread.Sleep(initialWaitMs);
                    }
                    else
                    {
                        throw; // Propaga a exceção na última tentativa
                    }
                }
            }
        }

        /// <summary>
        /// Takes the install path from the updateConfig argument but stores the library temp path
        /// on the field's config. The download counts only if the "done" file in that temp path
        /// exists, was created within 7 days, deserializes as InstallationData and names this
        /// install's Program\bin\ folder as its ZentatoSource. A mismatched or empty source returns
        /// false and deletes nothing. Only a read failure triggers the cleanup below.
        /// </summary>
        public bool HasDownloadedUpdate(UpdateConfig updateConfig)
        {
            _updateConfig.SetProductTempPath(updateConfig.Library.GetTempPath());
            string sourcePath = Path.Combine(updateConfig.InstalledProductPath.FullName, PROGRAMBINFOLDER);
            FileInfo donePath = new FileInfo(Path.Combine(_updateConfig.ProductTempPath, DONE));

            // Example: for a done file created 8 days ago, CreationTime.AddDays(7) is already in
            // the past, so the result is false and the stale files are left in place.
            if (donePath == null || !donePath.Exists || donePath.CreationTime.AddDays(7) < DateTime.Now)
            {
                return false;
            }

            try
            {
                InstallationData installationData = Load<InstallationData>(donePath.FullName);
                if (installationData == null) return false;
                if (string.IsNullOrEmpty(installationData.ZentatoSource) || installationData.ZentatoSource != sourcePath) return false;
            }
            catch (Exception)
            {
                //Caso de algum erro excluimos configurações antigas
                System.IO.File.Delete(donePath.FullName);
                // Also removes the per-archive unpack folders whose names start with the temp path
                // followed by "_".
                CleanTempFolder(_updateConfig.ProductTempPath);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the whole tree; every failure, a missing folder included, is ignored.
        /// </summary>
        public void DeleteIncorrectUpdateLists(string updateControlListsPath)
        {
            try
            {
                Directory.Delete(updateControlListsPath, recursive: true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each item's local path is destination + RelativePath + Name. An item counts as present
        /// only when that file exists and its MD5 equals the item's MD5. Present items are marked
        /// downloaded, get a DownloadFile attached and advance the list progress, so the caller's
        /// list keeps only what still has to be fetched. When cancellation is requested the scan
        /// stops, but matches found so far are still removed.
        /// </summary>
        public void RemoveExistingDownloaderItemsOnDestination(List<DownloadItem> downloaderItems, string destination, CancellationTokenSource cancellationTokenSource)
        {
            List<DownloadItem> downloadedItemsFound = new List<DownloadItem>();
            foreach (DownloadItem downloadItem in downloaderItems)
            {
                if (cancellationTokenSource.IsCancellationRequested) break;

                string downloadedFile = PathExtensions.CombineUrl(destination, downloadItem.RelativePath, downloadItem.Name);

                if (File.Exists(downloadedFile) && downloadItem.MD5 == MD5.CalcularStringMD5(ToLongPath(downloadedFile)))
                {
                    downloadItem.SetDownloaded(true);
                    downloadItem.SetFile(new DownloadFile(destination, PathExtensions.CombineUrl(destination, downloadItem.RelativePath, downloadItem.Name), downloadItem));
                    downloadedItemsFound.Add(downloadItem);
                    UpdaterListProgressExtensions.Progress(_updaterListProgressInfo, downloadItem);
                }
            }

            // Removal runs after the scan because removing from downloaderItems inside its own
            // foreach would throw InvalidOperationException.
            foreach(DownloadItem downloadItem in downloadedItemsFound)
            {
                downloaderItems.Remove(downloadItem);
            }
        }

        /// <summary>
        /// Empties the contents of tempPath without deleting tempPath itself. It then looks through
        /// the top level of the system temp folder for directories whose name starts with tempPath
        /// + "_", the prefix UnzipFile puts before its GUID, and empties and deletes those. If
        /// tempPath is missing it returns early, and that second scan is skipped too.
        /// </summary>
        public void CleanTempFolder(string tempPath)
        {
            if (!Directory.Exists(tempPath))
            {
                return;
            }

            DirectoryInfo directory = new DirectoryInfo(tempPath);
            DeleteAll(directory);

            string prefix = $"{tempPath}_";

            List<DirectoryInfo> directories = new DirectoryInfo(Path.GetTempPath()).GetDirectories().ToList();

            foreach (var dir in directories)
            {
                if (dir.Name.StartsWith(prefix))
                {
                    DeleteAll(dir);
                    try
                    {
                        // Ignoring errors here lets one locked folder leave the rest of the scan
                        // unaffected.
                        dir.Delete(true);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// The progress counter starts at the number of parameters already marked Copied, but the
        /// loop itself does not skip them. Every parameter is copied with overwrite, flagged Copied
        /// and reported. The first failure is logged and rethrown as CustomException with
        /// IOErrors.ErrorCopyingFile, ending the loop. The flags set on the parameters before that
        /// failure remain.
        /// </summary>
        public bool CopyAllFiles(List<InstallationParameter> installationParameters, CancellationTokenSource cancellationTokenSource)
        {
            _installProgressInfo.SetTotalItems(installationParameters.Count);
            _installProgressInfo.SetCurrentItem(installationParameters.Count(p => p.Copied == true));
            _installProgressInfo.SetDescription(UpdateResources.CopyingFiles);

            foreach (InstallationParameter installationParameter in installationParameters)
            {
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    // Throws OperationCanceledException, so the break after it is never reached
                    // and cancellation never returns normally.
                    cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    break;
                }

                try
                {
                    // On Windows the \\?\ prefix lifts the 260-character path limit; it expects an
                    // absolute local path. Other systems have no such prefix.
                    string longSource = ToLongPath(installationParameter.Source);
                    string longDestination = ToLongPath(installationParameter.Destination);

                    // File.Copy does not create missing folders, so the destination folder is
                    // created first.
                    string directoryPath = System.IO.Path.GetDirectoryName(longDestination);
                    if (!System.IO.Directory.Exists(directoryPath))
                    {
                        System.IO.Directory.CreateDirectory(directoryPath);
                    }

                    System.IO.File.Copy(longSource, longDestination, true);
                    installationParameter.SetCopied(true);

                    _installProgressInfo.Progress();
                    ReportInstallationProgressAction?.Invoke(_installProgressInfo);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Error copying file {0} to {1}", installationParameter.Source, installationParameter.Destination);
                    throw new CustomException<IOErrors>(IOErrors.ErrorCopyingFile, e);
                }
            }

            return installationParameters.All(p => p.Copied);
        }

        /// <summary>
        /// Tries a normal recursive delete first. If that throws, for example on paths that are too
        /// long or on read-only files, it falls back to DeleteDirectoryWithLongPaths, whose errors
        /// propagate to the caller.
        /// </summary>
        public void CleanFolder(string folder)
        {
            if (!System.IO.Directory.Exists(folder))
            {
                return;
            }

            try
            {
                DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(folder);
                directoryInfo.Delete(true);
            }
            catch (Exception)
            {
                DeleteDirectoryWithLongPaths(folder);
            }
        }

        /// <summary>
        /// The prefix is added without resolving the path to a full one. Enumerating a prefixed
        /// path returns prefixed paths, so each check avoids doubling the prefix. Files get Normal
        /// attributes first because read-only files cannot be deleted.
        /// </summary>
        private void DeleteDirectoryWithLongPaths(string folderPath)
        {
            string longPathPrefix = @"\\?\";
            string longFolderPath = folderPath.StartsWith(longPathPrefix) ? folderPath : longPathPrefix + folderPath;

            // Exclui todos os arquivos dentro do diretório
            foreach (string file in Directory.GetFiles(longFolderPath, "*", SearchOption.AllDirectories))
            {
                string longFilePath = file.StartsWith(longPathPrefix) ? file : longPathPrefix + file;
                File.SetAttributes(longFilePath, FileAttributes.Normal); // Remove atributos protegidos
                File.Delete(longFilePath);
            }

            // Exclui pastas vazias em ordem inversa de profundidade
            foreach (string dir in Directory.GetDirectories(longFolderPath, "*", SearchOption.AllDirectories).OrderByDescending(d => d.Length))
            {
                // Sorting by string length works as a depth order because a child's path is always
                // longer than its parent's. The non-recursive Directory.Delete only succeeds on a
                // folder that is already empty.
                Directory.Delete(dir.StartsWith(longPathPrefix) ? dir : longPathPrefix + dir, false);
            }

            // Exclui o diretório raiz
            Directory.Delete(longFolderPath, false);
        }

        /// <summary>
        /// Records the install source path and whether a materials cache must be generated. Creates
        /// the temp folder if it is missing, and XElement.Save overwrites any earlier flag.
        /// ProductTempPath must already be set; with null, Path.Combine throws
        /// ArgumentNullException.
        /// </summary>
        public void CreateUpdateFlag(bool hasMaterialsFile)
        {
            XElement flagContent = new XElement(SOURCE, new XAttribute(VALUE, Path.Combine(_updateConfig.InstalledProductPath.FullName, PROGRAMBINFOLDER)), new XElement(REQUIREMENTS, new XElement(MATERIALS, new XAttribute(GERARCACHE, hasMaterialsFile))));
            string flagFilePath = Path.Combine(_updateConfig.ProductTempPath, FLAGFILE);

            if (!Directory.Exists(_updateConfig.ProductTempPath))
            {
                Directory.CreateDirectory(_updateConfig.ProductTempPath);
            }
            flagContent.Save(flagFilePath);
        }

        /// <summary>
        /// Recursive best-effort emptying. Each file has its read-only flag cleared and is deleted.
        /// Each subfolder is emptied first and then deleted non-recursively, which succeeds only if
        /// that emptying worked. Every failure is swallowed, so locked entries are silently left,
        /// and the directory passed in is never deleted itself.
        /// </summary>
        private void DeleteAll(DirectoryInfo directory)
        {
            if (directory == null || !directory.Exists)
            {
                return;
            }

            try
            {
                FileInfo[] files = null;
                // A folder that cannot be listed is treated as empty instead of aborting the walk.
                try { files = directory.GetFiles(); }
                catch (Exception) { files = new FileInfo[0]; }
                foreach (FileInfo item in files)
                {
                    try
                    {
                        if (item.Exists)
                        {
                            item.IsReadOnly = false;
                            item.Delete();
                        }
                    }
                    catch { }
                }

                DirectoryInfo[] directories = null;
                try { directories = directory.GetDirectories(); }
                catch (Exception) { directories = new DirectoryInfo[0]; }
                foreach (DirectoryInfo item in directories)
                {
                    DeleteAll(item);

                    try
                    {
                        if (item.Exists)
                        {
                            item.Delete();
                        }
                    }
                    catch { }
                }


            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Recursive delete that ignores every failure, including a missing directory.
        /// </summary>
        public void DeleteDirectory(string directory)
        {
            try
            {
                Directory.Delete(directory, recursive: true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns only the first line, or null for an empty file because ReadLine returns null at
        /// end of stream. A missing file throws.
        /// </summary>
        public string ReadFile(string filePath)
        {
            try
            {
                using (StreamReader streamReader = new StreamReader(filePath))
                {
                    string info = streamReader.ReadLine();

                    return info;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        
        /// <summary>
        /// For each non-null item in every configured package, the archive at
        /// sourceFolder\RelativePath\Name is unpacked to destFolder\RelativePath under the name
        /// minus its last 4 characters. The archive is then deleted. Example: "app.dll.zip" becomes
        /// "app.dll". A name shorter than 4 characters makes Remove throw
        /// ArgumentOutOfRangeException. A missing archive is skipped by UnzipFile.
        /// </summary>
        public void ExtractAllFiles(string sourceFolder, string destFolder)
        {
            sourceFolder = GetSafePath(sourceFolder);
            destFolder = GetSafePath(destFolder);
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            foreach (UpdatePackage item in _updateConfig.UpdatePackages)
            {
                if (item != null)
                {
                    foreach (DownloadItem file in item.AllItems)
                    {
                        if (file != null)
                        {
                            string filename = file.Name.Remove(file.Name.Length - 4);
                            string sourceFilePath = Path.Combine(sourceFolder, file.RelativePath, file.Name);
                            // The unpacked file goes into destFolder under the same relative
                            // path as the archive.
                            string destinationFilePath = Path.Combine(destFolder, file.RelativePath, filename);
                            Directory.CreateDirectory(Path.GetDirectoryName(GetSafePath(destinationFilePath)));

                            UnzipFile(GetSafePath(sourceFilePath), GetSafePath(destinationFilePath));
                            File.Delete(GetSafePath(sourceFilePath));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paths under 260 characters pass through unchanged; longer ones become \\?\ plus the full
        /// path. Unlike ToLongPath, there is no UNC branch.
        /// </summary>
        private string GetSafePath(string path)
        {
            if (path.Length < 260)
                return path; // Caminho seguro, sem necessidade de modificação

            // Adiciona o prefixo para caminhos longos
            return @"\\?\" + Path.GetFullPath(path);
        }

        /// <summary>
        /// Returns without writing anything when the archive is missing. Otherwise it unpacks into
        /// a fresh folder, copies the extracted file over fileName and then tries to remove the
        /// folder. If unpacking or copying throws, the folder is left behind for CleanTempFolder.
        /// </summary>
        private void UnzipFile(string source, string fileName)
        {
            if (!File.Exists(source))
            {
                return;
            }
            
            string fileId = Guid.NewGuid().ToString();
            // The GUID gives every call its own folder, so one archive's leftovers never mix with
            // the next one's.
            string temp = Path.Combine(Path.GetTempPath(), _updateConfig.ProductTempPath + "_" + fileId );
            if (!Directory.Exists(temp))
            {
                Directory.CreateDirectory(temp);
            }

            try
            {
                SymeZa.Zip.Descompactar(source, temp, true);
            }
            catch (Exception)
            {
                throw;
            }

            // Only top-level files are listed, and the first one returned is taken. Each archive
            // is therefore expected to hold a single file at its root, and an empty result throws
            // a plain Exception.
            FileInfo unzippedFile = new DirectoryInfo(temp).GetFiles().FirstOrDefault();

            if (unzippedFile == null) throw new Exception();

            File.Copy(unzippedFile.FullName, fileName, true);

            try
            {
                Directory.Delete(temp, true);
            }
            catch
            { 
                
            }
        }

        /// <summary>
        /// Returns the input unchanged if it is empty, already prefixed, or the directory separator
        /// is not a backslash. Otherwise it resolves the full path. Example: C:\a\b.txt becomes
        /// \\?\C:\a\b.txt, while \\srv\share\b.txt becomes \\?\UNC\srv\share\b.txt, because
        /// Substring(2) drops the two leading backslashes.
        /// </summary>
        private static string ToLongPath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.StartsWith(@"\\?\") || Path.DirectorySeparatorChar != '\\')
                return path;

            // Normaliza caminhos como `C:\pasta\arquivo.txt`
            string fullPath = Path.GetFullPath(path);

            // Verifica se é um caminho de rede (UNC) e formata corretamente
            if (!fullPath.StartsWith(@"\\"))
                return @"\\?\" + fullPath;

            return @"\\?\UNC\" + fullPath.Substring(2);
        }
    }
}
