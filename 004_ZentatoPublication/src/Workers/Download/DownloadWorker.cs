/*
 * Handles the local-file side of a package download. One method drops items already at the
 * destination with a matching MD5; the other copies a downloaded file to every other path with the
 * same content. Both stop when the given worker has a pending cancel, marking the DoWork args
 * cancelled. Each handled item is reported through a ReportProgress overload that takes the shared
 * progress info and the item.
 */
using Zentato.Publication.Entities.Download;
using Zentato.Publication.Extensions.Download;
using SelroLin.Components.Helpers;
using SymeZa.MD5;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Zentato.Publication.Workers.Download
{
    public class DownloadWorker
    {
        #region [ Constants ]
        public const string ZIPEXTENSION = ".zip";
        public const string REUSEFOLDER = "reuse";
        #endregion

        #region [ Fields ]
        private BackgroundWorker _backGroundWorkerDownload;
        private DownloadProgressInfo _downloadProgressInfo;
        private DoWorkEventArgs _workerEvent;
        #endregion

        #region [ Constructor ]
        public DownloadWorker(BackgroundWorker worker, DoWorkEventArgs workerEvent, DownloadProgressInfo actualProgressInfo)
        {
            _backGroundWorkerDownload = worker;
            _workerEvent = workerEvent;
            _downloadProgressInfo = actualProgressInfo;
        }
        #endregion


        #region [ Methods ]
        /// <summary>
        /// Each key is an item that already has a local file. Every item in its value gets a copy
        /// of that file at its own path, with folders created as needed and any existing file
        /// overwritten.
        /// </summary>
        public void ReuseFiles(Dictionary<DownloadItem, IEnumerable<DownloadItem>> downloaderItemsToReuse, string destinationPath)
        {
            foreach (KeyValuePair<DownloadItem, IEnumerable<DownloadItem>> itemToReuse in downloaderItemsToReuse)
            {
                foreach(DownloadItem item in itemToReuse.Value.ToList())
                {
                    // worker cancel management
                    if (_backGroundWorkerDownload.CancellationPending)
                    {
                        _workerEvent.Cancel = true;
                        return;
                    }

                    string itemPath = GetItemPath(destinationPath, item);

                    if (!Directory.Exists(Path.GetDirectoryName(itemPath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(itemPath));
                    }

                    File.Copy(itemToReuse.Key.File.FilePath, itemPath, true);

                    if (_backGroundWorkerDownload != null)
                    {
                        _backGroundWorkerDownload.ReportProgress(_downloadProgressInfo, item);
                    }
                }
            }
        }

        /// <summary>
        /// Mutates the caller's list. Items are removed only after the loop, because removing them
        /// inside the foreach would break the enumeration. An item with no file at its path, or
        /// with a different MD5, stays in the list to be downloaded.
        /// </summary>
        public void RemoveExistingDownloaderItemsThatAreOnDestination(List<DownloadItem> downloaderItems, string destination)
        {
            List<DownloadItem> itemsToRemove = new List<DownloadItem>();

            foreach (DownloadItem item in downloaderItems)
            {
                // worker cancel management
                if (_backGroundWorkerDownload.CancellationPending)
                {
                    _workerEvent.Cancel = true;
                    // Returning here skips the removal loop, so a cancelled run leaves the list
                    // unchanged, even for items already marked Downloaded.
                    return;
                }

                string itemPath = GetItemPath(destination, item);

                if (File.Exists(itemPath) && item.MD5 == MD5.CalcularStringMD5(itemPath))
                {
                    item.Downloaded = true;
                    item.File = new DownloadFile(destination, item);

                    itemsToRemove.Add(item);

                    if (_backGroundWorkerDownload != null)
                    {
                        _backGroundWorkerDownload.ReportProgress(_downloadProgressInfo, item);
                    }
                }
            }

            // remove itens that has already at the destination
            foreach (DownloadItem i in itemsToRemove)
            {
                downloaderItems.Remove(i);
            }
        }

        /// <summary>
        /// Builds the item's target path and throws if its full path is outside the destination,
        /// for example when RelativePath contains "..". An empty destination means the current
        /// directory.
        /// </summary>
        private static string GetItemPath(string destination, DownloadItem item)
        {
            string itemPath = PathHelper.CombineUrl(destination, item.RelativePath, item.Name);
            // The trailing separator stops a sibling such as C:\dest2 from passing as inside
            // C:\dest.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(destination) ? "." : destination)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            if (!Path.GetFullPath(itemPath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Item path is outside the destination folder: " + item.RelativePath + "/" + item.Name);
            }

            return itemPath;
        }
        #endregion
    }
}
