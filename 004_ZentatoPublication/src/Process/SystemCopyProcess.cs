/*
 * Specialises the copy walk for system components. The backup copy drops files excluded by
 * ConfigFileHelper's rules at every folder level and skips subfolders listed in
 * IgnoredRelativeDirectories. When IsBDataSystem is set, it also converts files with a BData
 * extension in place after copying them. The zip copy rejects over-long folder paths and picks
 * each file's source from BDataDir, the plugin data file or the source tree before compressing it
 * under its MD5 name. ComponentId and ComponentType feed the configuration rules, so the shorter
 * constructor leaves them at 0 and null.
 */
namespace Zentato.Publication.Process
{
    using Entities;
    using Extensions;
    using Helpers;
    using SelroLin.ExceptionHandler.CustomExceptions;
    using Services;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using Zentato.BData.LinqToXml;

    public class SystemCopyProcess : CopyProcess
    {
        private int _componentId;
        private string _componentType;
        /// <summary>
        /// Entries are matched against the end of a subfolder's full path, and they are also used
        /// to subtract files from the progress total.
        /// </summary>
        private List<string> _ignoredRelativeDirectories;
        private bool _isBDataSystem;
        private string _bdataDir;

        public int ComponentId
        {
            get
            {
                return this._componentId;
            }
            set
            {
                this._componentId = value;
            }
        }

        public string ComponentType
        {
            get
            {
                return this._componentType;
            }
            set
            {
                this._componentType = value;
            }
        }

        public List<string> IgnoredRelativeDirectories
        {
            get
            {
                return this._ignoredRelativeDirectories;
            }
            set
            {
                this._ignoredRelativeDirectories = value;
            }
        }

        public bool IsBDataSystem
        {
            get
            {
                return this._isBDataSystem;
            }
            set
            {
                this._isBDataSystem = value;
            }
        }

        public string BDataDir
        {
            get
            {
                return this._bdataDir;
            }
            set
            {
                this._bdataDir = value;
            }
        }

        /// <summary>
        /// With this constructor the id stays 0, the type null and the ignored list null, so no
        /// subfolder is skipped. Only file and directory rules whose ComponentType is null can
        /// match, and extension rules are exempted only if "0" is listed as allowed.
        /// </summary>
        public SystemCopyProcess(BackgroundWorker worker, DoWorkEventArgs e, PublicationProgressInfo progressInfo, bool isBDataSystem, string bdataDir) : base(worker, e, progressInfo)
        {
            this._isBDataSystem = isBDataSystem;
            this._bdataDir = bdataDir;
        }

        public SystemCopyProcess(BackgroundWorker worker, DoWorkEventArgs e, PublicationProgressInfo progressInfo, int componentId, string componentType, List<string> ignoredRelativeDirectories, bool isBDataSystem, string bdataDir) : base(worker, e, progressInfo)
        {
            this._componentId = componentId;
            this._componentType = componentType;
            this._ignoredRelativeDirectories = ignoredRelativeDirectories;
            this._isBDataSystem = isBDataSystem;
            this._bdataDir = bdataDir;
        }


        public override void PublicationZipCopyFilesAsync(List<ComponentFile> componentFiles, string sourceFolder, string destFolder)
        {
            // 260 is the classic Windows MAX_PATH limit. Only the folder paths themselves are
            // checked here, while longer file paths are caught further down.
            if (sourceFolder.Length > 260)  // PATH TOO LONG
            {
                throw new PublisherPathTooLongException("", sourceFolder, "");
            }

            if (destFolder.Length > 260)  // PATH TOO LONG
            {
                throw new PublisherPathTooLongException("", destFolder, "");
            }

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            this._progressInfo.TotalItems = componentFiles.Count;
            this._progressInfo.CurrentItem = 0;
            foreach (var file in componentFiles)
            {
                string source = string.Empty;
                string dest = string.Empty;
                FileInfo bFile = null;
                try
                {
                    // When IsBDataSystem is set, BData-extension files are read from BDataDir
                    // under their relative path instead of from the source tree.
                    if (this._isBDataSystem && BDataHelper.IsBDataExtension(Path.GetExtension(file.Name)))
                    {
                        source = Path.Combine(this._bdataDir, file.RelativePath, file.Name);
                    }
                    else if (file.Name.Equals("pluginsControl.data"))
                    {
                        source = PluginDataService.PLUGINFILE.FullName;
                    }
                    else
                    {
                        // Uses the same base as the parent class: the source folder cut at its
                        // last segment, followed by RelativePath and Name.
                        source = Path.Combine(sourceFolder.Remove(sourceFolder.LastIndexOf(SelroLin.Components.Helpers.PathHelper.GetLastPath(sourceFolder))), file.RelativePath, file.Name);
                    }

                    bFile = new FileInfo(source);
                }
                catch (Exception pathEx)
                {
                    // Only path-length failures are wrapped in the publisher's exception; every
                    // other error is rethrown as it is.
                    if (pathEx is PathTooLongException) // PATH TOO LONG
                    {
                        throw new PublisherPathTooLongException(pathEx, pathEx.Message, "", source);
                    }
                    throw pathEx;
                }

                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }
                this._worker.ReportProgress(this._progressInfo, bFile);

                try
                {
                    // An output that already exists under the same MD5 name is reused, so
                    // duplicate contents are compressed only once.
                    dest = Path.Combine(destFolder, file.MD5);

                    if (!File.Exists(dest))
                    {
                        this.Compact(bFile.FullName, dest);
                    }
                }
                catch (Exception ex)
                {
                    // Path-length failures carry both the destination and source paths, and any
                    // other failure is wrapped in a generic copy error.
                    if (ex is PathTooLongException) // PATH TOO LONG
                    {
                        throw new PublisherPathTooLongException(ex, ex.Message, dest, bFile.FullName);
                    }

                    throw new Exception("Failure in the process of copying files", ex);
                }
            }
        }


        public override void BackupCopyFilesAsync(string sourceFolder, string destFolder)
        {
            this._publicationDestFolder = destFolder;
            var sFolder = new DirectoryInfo(sourceFolder);
            int ignoredFilesCount = 0;

            // Each ignored entry is resolved against the parent of sourceFolder, the same base
            // used for RelativePath. With C:\pub\App as the source, the entry App\logs means
            // C:\pub\App\logs.
            if (this._ignoredRelativeDirectories != null && this._ignoredRelativeDirectories.Count > 0)
            {
                foreach (var relativeDirectory in this._ignoredRelativeDirectories)
                {
                    var directory = Path.Combine(sourceFolder.Remove(sourceFolder.LastIndexOf(SelroLin.Components.Helpers.PathHelper.GetLastPath(sourceFolder))), relativeDirectory);

                    if (Directory.Exists(directory))
                    {
                        ignoredFilesCount += new DirectoryInfo(directory).GetFiles("*", SearchOption.AllDirectories).Count();
                    }
                }
            }

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            var files = sFolder.GetFiles().ToList();

            // Files under ignored directories are subtracted from the total. For example, 120
            // files in the tree with 20 under ignored folders gives a total of 100.
            this._progressInfo.TotalItems = sFolder.GetFiles("*", SearchOption.AllDirectories).Count() - ignoredFilesCount;
            this._progressInfo.CurrentItem = 0;

            //Remove os arquivos que não deveriam ser publicados e que já vem no sistema
            ConfigFileHelper.GetInstance().RemoveIncorrectFiles(files, sourceFolder, this._componentId, this._componentType);

            // Copy each file in the root directory
            BackupCopyFilesAsync(files, destFolder);

            DirectoryInfo[] sourceSubDirs = sFolder.GetDirectories();
            for (int i = 0; i < sourceSubDirs.Length; i++)
            {
                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }

                // Ignored subfolders are skipped entirely, including everything below them.
                if (IgnoreDirectory(sourceSubDirs[i]) == false)
                {
                    this.BackupCopyAllFiles(sourceSubDirs[i].FullName, Path.Combine(destFolder, sourceSubDirs[i].Name));
                }
            }


        }

        /// <summary>
        /// Applies the configuration rules with each subfolder as the source folder, so directory
        /// rules are evaluated level by level.
        /// </summary>
        protected override void BackupCopyAllFiles(string sourceFolder, string destFolder)
        {
            DirectoryInfo sFolder = new DirectoryInfo(sourceFolder);

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            var files = sFolder.GetFiles().ToList();

            //Remove os arquivos que não deveriam ser publicados e que já vem no sistema
            ConfigFileHelper.GetInstance().RemoveIncorrectFiles(files, sourceFolder, this._componentId, this._componentType);

            // Copy each file in the root directory
            this.BackupCopyFilesAsync(files, destFolder);

            DirectoryInfo[] sourceSubDirs = sFolder.GetDirectories();
            for (var i = 0; i < sourceSubDirs.Length; i++)
            {
                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }

                if (IgnoreDirectory(sourceSubDirs[i]) == false)
                {
                    BackupCopyAllFiles(sourceSubDirs[i].FullName, Path.Combine(destFolder, sourceSubDirs[i].Name));
                }
            }
        }

        /// <summary>
        /// The file is copied first, and any BData conversion then rewrites the copy, leaving the
        /// source file untouched.
        /// </summary>
        protected override void BackupCopyFilesAsync(List<FileInfo> files, string destFolder)
        {
            foreach (var file in files)
            {
                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }

                this._worker.ReportProgress(this._progressInfo, file);

                // Create the path to store the file
                var destFile = Path.Combine(destFolder, file.Name);

                try
                {
                    File.Copy(file.FullName, destFile, true);
                    
                    // The extension test ignores case, and the converter reads and writes the same
                    // destination path.
                    if (this._isBDataSystem && BDataHelper.IsBDataExtension(file.Extension))
                    {
                        // Converts adata to bdata. BData is the new format for data files
                        XDocumentSerializer.Convert(destFile, destFile);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Failure in the process of copying files. SourceFileName: {0}. DestFileName: {1}.", file.FullName, destFile), ex);
                }
            }
        }

        /// <summary>
        /// Matches by suffix, ignoring case, after one trailing backslash is stripped. An entry
        /// "App\logs\" becomes "App\logs" and matches C:\pub\App\logs. Only a backslash is
        /// stripped, not a forward slash.
        /// </summary>
        private bool IgnoreDirectory(DirectoryInfo directory)
        {
            if (this._ignoredRelativeDirectories == null || this._ignoredRelativeDirectories.Count == 0)
            {
                return false;
            }

            foreach (var path in this._ignoredRelativeDirectories)
            {
                var tempPath = path;

                if (tempPath.EndsWith("\\"))
                {
                    tempPath = tempPath.Remove(tempPath.LastIndexOf("\\"), 1);
                }

                if (directory.FullName.EndsWith(tempPath, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
