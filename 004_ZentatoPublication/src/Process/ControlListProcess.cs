/*
 * Builds the list of files to publish from a folder tree, one ComponentFile per file, inside a
 * BackgroundWorker job. CreateAsync stores the source folder, counts every file beneath it into
 * the shared progress info, lists the top-level files and then recurses through GetAllFiles. Each
 * folder's files go through GetControlFilesAsync, which reports progress, works out the relative
 * path and MD5 value, and builds the entry with CreateComponentFile. Cancellation is checked
 * before each file and each subfolder, and it is flagged on the DoWorkEventArgs.
 */
#region Usings

using SymeZa.MD5;
using Zentato.Publication.Entities;
using Zentato.Publication.Extensions;
using Zentato.Publication.Helpers;
using SelroLin.Components.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

#endregion

namespace Zentato.Publication.Process
{
    public class ControlListProcess
    {
        #region Attributes

        /// <summary>
        /// The caller supplies the worker, event args and progress info, and subclasses share them.
        /// Cancellation is read from the worker and written back to the event args.
        /// </summary>
        protected BackgroundWorker _worker;
        protected DoWorkEventArgs _eventWorker;
        protected PublicationProgressInfo _progressInfo;
        protected string _sourceFolder;
        protected List<ComponentFile> _componentFilesInfo;

        #endregion Attributes

        #region Constructor

        /// <summary>
        /// Throws ArgumentException if any argument is null. It resets TotalItems to 0, so a reused
        /// progress object starts from zero.
        /// </summary>
        public ControlListProcess(
                BackgroundWorker worker,
                DoWorkEventArgs e,
                PublicationProgressInfo progressInfo)
        {
            if (worker == null ||
                e == null ||
                progressInfo == null)
            {
                throw new ArgumentException("All parameters must be not null");
            }

            _worker = worker;
            _eventWorker = e;
            _progressInfo = progressInfo;
            _progressInfo.TotalItems = 0;
            _componentFilesInfo = new List<ComponentFile>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must be the entry point, because it sets _sourceFolder, which GetControlFilesAsync needs
        /// to build relative paths. Returns null when cancellation is noticed at the subfolder
        /// check here; otherwise it returns the collected list.
        /// </summary>
        public virtual List<ComponentFile> CreateAsync(string sourceFolder)
        {
            _sourceFolder = sourceFolder;
            var result = new List<ComponentFile>();

            var source = new DirectoryInfo(sourceFolder);
            var items = source.GetFiles().ToList();
            // TotalItems counts the files in every subfolder. For example, 3 top-level files plus
            // 2 in a subfolder gives 5. Files that a subclass later skips still count.
            _progressInfo.TotalItems = source.GetFiles("*", SearchOption.AllDirectories).Count();
            _progressInfo.CurrentItem = 0;

            result.AddRange(GetControlFilesAsync(items));

            foreach (var directory in source.GetDirectories())
            {
                if (_worker.CancellationPending)
                {
                    _eventWorker.Cancel = true;
                    return null;
                }

                result.AddRange(
                    GetAllFiles(directory.FullName));
            }

            return result;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Works depth-first, so a folder's own files come before those of its subfolders. On
        /// cancellation it returns what it has so far, and the caller still appends it.
        /// </summary>
        protected virtual List<ComponentFile> GetAllFiles(string sourceFolder)
        {
            var result = new List<ComponentFile>();
            var directoryInfo = new DirectoryInfo(sourceFolder);
            var items = directoryInfo.GetFiles().ToList();

            result.AddRange(GetControlFilesAsync(items));

            foreach (var directory in directoryInfo.GetDirectories())
            {
                if (_worker.CancellationPending)
                {
                    _eventWorker.Cancel = true;
                    return result;
                }

                result.AddRange(
                    GetAllFiles(directory.FullName));
            }

            return result;
        }

        protected virtual List<ComponentFile> GetControlFilesAsync(List<FileInfo> files)
        {
            var result = new List<ComponentFile>();

            foreach (var file in files)
            {
                if (_worker.CancellationPending)
                {
                    _eventWorker.Cancel = true;
                    return result;
                }

                // Progress is reported before the file is processed, so it advances even if
                // processing then throws.
                _worker.ReportProgress(_progressInfo, file);

                try
                {
                    var zippedFilename = $"{file.Name}.zip";
                    var relativePath = PathHelper.CombineUrl(
                            PathHelper.GetLastPath(_sourceFolder), PathHelper.GetRelativePath(_sourceFolder, Path.GetDirectoryName(file.FullName)));
                    // The MD5 value comes from passing the file's full path to
                    // MD5.CalcularStringMD5.
                    var md5 = MD5.CalcularStringMD5(file.FullName);
                    result.Add(
                        CreateComponentFile(file.Name, zippedFilename, file.Length.ToString(), relativePath, md5));
                }
                catch (PathTooLongException e)
                {
                    // Any failure stops the whole listing. Path-length errors are rethrown with
                    // the offending path, and other errors are wrapped in a generic Exception.
                    throw new PathTooLongException("Caminho muito extenso: " + file.FullName, e);
                }
                catch (Exception ex)
                {
                    throw new Exception($"Failure in the process of copying files", ex);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an entry for a single file without a source folder, so RelativePath is empty. It
        /// does not depend on CreateAsync having run.
        /// </summary>
        public virtual ComponentFile CreateLibraryFileAsync(FileInfo file)
        {
            try
            {
                var zippedFilename = $"{file.Name}.zip";
                var md5 = MD5.CalcularStringMD5(file.FullName);

                return CreateComponentFile(file.Name, zippedFilename, file.Length.ToString(), string.Empty, md5);
            }
            catch (Exception ex)
            {
                throw new Exception($"Failure in the process of copying files", ex);
            }
        }

        /// <summary>
        /// Every new entry starts with Uploaded false and FileIsToUpdate true. The length is the
        /// byte count as text, so 1024 becomes "1024".
        /// </summary>
        protected virtual ComponentFile CreateComponentFile(string fileName, string zippedFileName, string length, string relativePath, string md5)
        {
            return new ComponentFile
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

        #endregion
    }
}
