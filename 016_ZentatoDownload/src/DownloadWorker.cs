/*
 * Performs the reuse and check steps of a download inside a BackgroundWorker's DoWork handler. One
 * DownloadProgressInfo is shared across both methods, so every item handled advances the same
 * counter. ReuseFiles copies each key item's local file to the path of every item listed under
 * that key. RemoveExistingDownloaderItemsThatAreOnDestination drops items whose file is already at
 * the destination with a matching hash. Both methods poll for cancellation before each item, set
 * the DoWork Cancel flag and return early.
 */
using Zentato.Download.Entities;
using Zentato.Download.Extensions;
using SelroLin.Components.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Zentato.Download
{
    public class DownloadWorker
    {
        public const string ZIPEXTENSION = ".zip";
        public const string REUSEFOLDER = "reuse";

        private BackgroundWorker _backGroundWorkerDownload;
        private DownloadProgressInfo _downloadProgressInfo;
        private DoWorkEventArgs _workerEvent;

        public DownloadWorker(BackgroundWorker worker, DoWorkEventArgs workerEvent, DownloadProgressInfo actualProgressInfo)
        {
            this._backGroundWorkerDownload = worker;
            this._workerEvent = workerEvent;
            this._downloadProgressInfo = actualProgressInfo;
        }

        #region Public
        public void ReuseFiles(Dictionary<DownloadItem, IEnumerable<DownloadItem>> downloaderItemsToReuse, string destinationPath)
        {
            foreach (KeyValuePair<DownloadItem, IEnumerable<DownloadItem>> pair in downloaderItemsToReuse)
            {
                foreach (DownloadItem item in pair.Value.ToList())
                {
                    // On cancellation, copies already made stay on disk and the remaining pairs
                    // are skipped.
                    if (_backGroundWorkerDownload.CancellationPending)
                    {
                        _workerEvent.Cancel = true;
                        return;
                    }

                    // The target is built from the destination root plus the item's RelativePath
                    // and Name, and an IOException is thrown if it resolves outside that root, for
                    // example through a '..' segment.
                    var destination = EnsureInsideFolder(destinationPath, PathHelper.CombineUrl(destinationPath, item.RelativePath, item.Name));

                    if (!Directory.Exists(Path.GetDirectoryName(destination)))
                        Directory.CreateDirectory(Path.GetDirectoryName(destination));
                    File.Copy(pair.Key.File.FilePath, destination, true);

                    if (_backGroundWorkerDownload != null)
                        _backGroundWorkerDownload.ReportProgress(_downloadProgressInfo, item);
                }
            }
        }

        public void RemoveExistingDownloaderItemsThatAreOnDestination(List<DownloadItem> downloaderItems, string destination)
        {
            List<DownloadItem> itemsToRemove = new List<DownloadItem>();
            foreach (var item in downloaderItems)
            {
                if (_backGroundWorkerDownload.CancellationPending)
                {
                    _workerEvent.Cancel = true;
                    return;
                }

                var path = PathHelper.CombineUrl(destination, item.RelativePath, item.Name);
                // An item counts as present only if the file exists and the hash string computed
                // for the path equals the item's MD5 exactly, including case.
                if (File.Exists(path) && item.MD5 == SymeZa.MD5.MD5.CalcularStringMD5(path))
                {
                    item.Downloaded = true;
                    // This gives the item a File rooted at the destination. DownloaderFilesToReuse
                    // skips first items that have no File, so the item can now act as a copy
                    // source.
                    item.File = new DownloadFile(destination, item);
                    itemsToRemove.Add(item);

                    if (_backGroundWorkerDownload != null)
                        _backGroundWorkerDownload.ReportProgress(_downloadProgressInfo, item);
                }
            }

            // Removal happens after the scan because removing from a list while enumerating it
            // throws. After a cancellation, nothing is removed.
            foreach (var itemToRemove in itemsToRemove)
                downloaderItems.Remove(itemToRemove);
        }
        #endregion

        /// <summary>
        /// Resolves both paths to absolute form and requires the target to start with the root plus
        /// a trailing separator, so a root of 'data' does not match a sibling such as 'dataX'. An
        /// empty base means the current directory, the comparison ignores case, and the unresolved
        /// path is returned.
        /// </summary>
        private static string EnsureInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Path outside of destination folder: " + path);

            return path;
        }
    }
}
