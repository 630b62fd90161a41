/*
 * Advances a download progress record by one item, copies that item's name and size into it, and
 * reports a percentage through the worker.
 */
using Zentato.Publication.Entities;
using Zentato.Publication.Entities.Download;
using System;
using System.ComponentModel;

namespace Zentato.Publication.Extensions.Download
{
    public static class BackgroundWorkerExtensions
    {
        public static void ReportProgress(this BackgroundWorker worker, DownloadProgressInfo progressInfo, DownloadItem item)
        {
            if (progressInfo == null || item == null)
            {
                throw new ArgumentNullException();
            }

            progressInfo.CurrentItem++;
            progressInfo.Description = item.Name;
            progressInfo.Size = item.Size;

            // For example, 3 of 12 gives 25. A count at or past the total gives 100, and results
            // below 1 are raised to 1, so a zero total never divides.
            int currentProgress = progressInfo.CurrentItem < progressInfo.TotalItems ? (100 * progressInfo.CurrentItem / progressInfo.TotalItems) : 100;
            if (currentProgress < 1)
            {
                currentProgress = 1;
            }
            worker.ReportProgress(currentProgress, progressInfo);
        }
    }
}
