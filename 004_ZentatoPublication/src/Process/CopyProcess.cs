/*
 * Copies a folder tree to a destination as part of a BackgroundWorker job. Each file is reported
 * through ReportProgress with the shared PublicationProgressInfo, and the copy stops when
 * cancellation is requested. The public entry points set TotalItems from a recursive file count,
 * copy the root's files, then recurse into subfolders through CopyAllFiles or BackupCopyAllFiles.
 * The per-level steps are virtual so SystemCopyProcess can filter or transform files.
 * PublicationZipCopyFilesAsync instead walks a list of ComponentFile entries and compresses each
 * source into a destination file named by its MD5. Cancellation sets Cancel on the DoWorkEventArgs
 * and returns at the next file or subfolder boundary.
 */
namespace Zentato.Publication.Process
{
    using Entities;
    using Extensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;

    public class CopyProcess
    {
        protected BackgroundWorker _worker;
        protected DoWorkEventArgs _eventWorker;
        protected PublicationProgressInfo _progressInfo;
        protected string _publicationDestFolder;
        protected List<ComponentFile> _componentFilesInfo;

        public CopyProcess(BackgroundWorker worker, DoWorkEventArgs e, PublicationProgressInfo progressInfo)
        {
            // All three are required because every copy method reports progress, checks for
            // cancellation or both.
            if (worker == null || e == null || progressInfo == null)
            {
                throw new ArgumentException("All parameters must be not null");
            }

            this._worker = worker;
            this._eventWorker = e;
            this._progressInfo = progressInfo;
            // The total is reset here; each entry point sets the real value before copying starts.
            this._progressInfo.TotalItems = 0;
            this._componentFilesInfo = new List<ComponentFile>();
        }

        /// <summary>
        /// Runs synchronously on the calling thread and passes null for the component list. The
        /// root's files are copied before any subfolder.
        /// </summary>
        public virtual void CopyFilesAsync(string sourceFolder, string destFolder)
        {
            this._publicationDestFolder = destFolder;
            var sFolder = new DirectoryInfo(sourceFolder);

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            var files = sFolder.GetFiles().ToList();

            // Counts every file at any depth, so the progress total covers the whole tree and not
            // just the root folder.
            this._progressInfo.TotalItems = sFolder.GetFiles("*", SearchOption.AllDirectories).Count();
            this._progressInfo.CurrentItem = 0;
            
            // Copy each file in the root directory
            this.CopyFilesAsync(files, destFolder, null);

            DirectoryInfo[] sourceSubDirs = sFolder.GetDirectories();
            for (int i = 0; i < sourceSubDirs.Length; i++)
            {
                // Cancellation is also checked between subfolders, so a large tree stops at the
                // next folder boundary even if no file is being copied.
                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }
                // Each destination subfolder takes the source subfolder's name, mirroring the
                // tree's structure.
                this.CopyAllFiles(sourceSubDirs[i].FullName, Path.Combine(destFolder, sourceSubDirs[i].Name), null);
            }
        }

        /// <summary>
        /// Same walk as CopyFilesAsync, but it goes through the virtual Backup methods, which
        /// subclasses override to filter and convert files.
        /// </summary>
        public virtual void BackupCopyFilesAsync(string sourceFolder, string destFolder)
        {
            this._publicationDestFolder = destFolder;
            var sFolder = new DirectoryInfo(sourceFolder);

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            var files = sFolder.GetFiles().ToList();

            this._progressInfo.TotalItems = sFolder.GetFiles("*", SearchOption.AllDirectories).Count();
            this._progressInfo.CurrentItem = 0;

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
                this.BackupCopyAllFiles(sourceSubDirs[i].FullName, Path.Combine(destFolder, sourceSubDirs[i].Name));
            }
        }

        public virtual void CopyFilesAsync(string sourceFolder, string destFolder, out List<ComponentFile> componentFiles)
        {
            // The out list is created before anything else, so the caller always receives a list,
            // even when cancellation returns early.
            componentFiles = new List<ComponentFile>();

            this._publicationDestFolder = destFolder;
            var sFolder = new DirectoryInfo(sourceFolder);

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            var files = sFolder.GetFiles().ToList();

            this._progressInfo.TotalItems = sFolder.GetFiles("*", SearchOption.AllDirectories).Count();
            this._progressInfo.CurrentItem = 0;

            // Copy each file in the root directory
            this.CopyFilesAsync(files, destFolder, componentFiles);

            DirectoryInfo[] sourceSubDirs = sFolder.GetDirectories();
            for (var i = 0; i < sourceSubDirs.Length; i++)
            {
                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }

                this.CopyAllFiles(sourceSubDirs[i].FullName, Path.Combine(destFolder, sourceSubDirs[i].Name), componentFiles);
            }
        }

        /// <summary>
        /// The total here is the number of listed entries, not a count of files on disk.
        /// </summary>
        public virtual void PublicationZipCopyFilesAsync(List<ComponentFile> componentFiles, string sourceFolder, string destFolder)
        {
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            this._progressInfo.TotalItems = componentFiles.Count;
            this._progressInfo.CurrentItem = 0;

            foreach (var file in componentFiles)
            {
                // The base path is sourceFolder cut at the last occurrence of the segment that
                // GetLastPath returns, so each RelativePath must start with that segment. If that
                // segment is App in C:\pub\App, the base becomes C:\pub\ and RelativePath App\bin
                // leads back into the tree.
                string s = Path.Combine(sourceFolder.Remove(sourceFolder.LastIndexOf(SelroLin.Components.Helpers.PathHelper.GetLastPath(sourceFolder))), file.RelativePath, file.Name);
                
                var bFile = new FileInfo(s);

                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }

                this._worker.ReportProgress(this._progressInfo, bFile);

                // Naming the output by MD5 means entries with identical content share one file,
                // and an output that already exists is left as it is.
                string d = Path.Combine(destFolder, file.MD5);
                try
                {
                    if (!File.Exists(d))
                    {
                        // Compact returns without error when the source is missing, so a listed
                        // file absent from disk is skipped silently.
                        this.Compact(bFile.FullName, d);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Failure in the process of copying files. SourceFileName: {0}. DestFileName: {1}.", bFile.FullName, d), ex);
                }

            }
        }

        /// <summary>
        /// Recursive step of the backup walk: it copies this folder's files, then descends into
        /// each subfolder.
        /// </summary>
        protected virtual void BackupCopyAllFiles(string sourceFolder, string destFolder)
        {
            DirectoryInfo sFolder = new DirectoryInfo(sourceFolder);

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            var files = sFolder.GetFiles().ToList();
            this.BackupCopyFilesAsync(files, destFolder);

            DirectoryInfo[] sourceSubDirs = sFolder.GetDirectories();
            for (var i = 0; i < sourceSubDirs.Length; i++)
            {
                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }

                this.BackupCopyAllFiles(sourceSubDirs[i].FullName, Path.Combine(destFolder, sourceSubDirs[i].Name));
            }
        }

        /// <summary>
        /// Existing destination files are overwritten.
        /// </summary>
        protected virtual void BackupCopyFilesAsync(List<FileInfo> files, string destFolder)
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
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Failure in the process of copying files. SourceFileName: {0}. DestFileName: {1}.", file.FullName, destFile), ex);
                }
            }
        }

        /// <summary>
        /// Recursive step of the plain copy walk, carrying the same component list down every
        /// level.
        /// </summary>
        protected virtual void CopyAllFiles(string sourceFolder, string destFolder, List<ComponentFile> componentFiles)
        {
            DirectoryInfo sFolder = new DirectoryInfo(sourceFolder);
            
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            var files = sFolder.GetFiles().ToList();

            this.CopyFilesAsync(files, destFolder, componentFiles);

            DirectoryInfo[] sourceSubDirs = sFolder.GetDirectories();
            for (var i = 0; i < sourceSubDirs.Length; i++)
            {
                if (this._worker.CancellationPending)
                {
                    this._eventWorker.Cancel = true;
                    return;
                }

                this.CopyAllFiles(sourceSubDirs[i].FullName, Path.Combine(destFolder, sourceSubDirs[i].Name), componentFiles);
            }
        }

        protected virtual void CopyFilesAsync(List<FileInfo> files, string destFolder, List<ComponentFile> componentFiles)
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
                    // The destination directory is checked for each file, so this method also
                    // works when called directly with a folder that does not exist yet.
                    if (!Directory.Exists(Path.GetDirectoryName(destFile)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(destFile));
                    }

                    file.CopyTo(destFile, true);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Failure in the process of copying files. SourceFileName: {0}. DestFileName: {1}.", file.FullName, destFile), ex);
                }
            }
        }

        /// <summary>
        /// A missing source is ignored without error. The destination's parent directory is created
        /// before SymeZa.Zip.Compactar writes the compressed file.
        /// </summary>
        protected virtual void Compact(string source, string dest)
        {
            if (!File.Exists(source))
            {
                return;
            }

            if (!Directory.Exists(Path.GetDirectoryName(dest)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
            }
            
            SymeZa.Zip.Compactar(source, dest);
        }

        /// <summary>
        /// The new entry starts with Uploaded false and FileIsToUpdate true. The Lenght property
        /// name is used exactly as the entity defines it.
        /// </summary>
        protected virtual ComponentFile AddInTheList(string fileName, string zippedFileName, string length, string relativePath, string md5)
        {
            return new ComponentFile()
            {
                Name = fileName,
                ZippedName = zippedFileName,
                Lenght = length,
                RelativePath = relativePath,
                MD5 = md5,
                Uploaded = false,
                FileIsToUpdate = true
            };
        }

    }
}
