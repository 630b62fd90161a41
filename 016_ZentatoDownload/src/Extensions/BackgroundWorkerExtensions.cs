/*
 * Adds a ReportProgress overload that advances a shared DownloadProgressInfo by one item and
 * forwards a percentage.
 */
using Zentato.Download.Entities;
using System.ComponentModel;
using System;

namespace Zentato.Download.Extensions
{
    public static class BackgroundWorkerExtensions
    {
        public static void ReportProgress(this BackgroundWorker worker, DownloadProgressInfo progressInfo, DownloadItem item)
        {
            if (progressInfo == null || item == null)
                throw new ArgumentNullException();

            progressInfo.CurrentItem++;
            progressInfo.Description = item.Name;
            progressInfo.Size = item.Size;

            // The integer percentage is clamped to the range 1 to 100. With 200 items, the first
            // item gives 0, which is raised to 1. Once CurrentItem reaches TotalItems, the result
            // is 100, which also avoids dividing by zero.
            int progress = (progressInfo.CurrentItem < progressInfo.TotalItems) ? 100 * progressInfo.CurrentItem / progressInfo.TotalItems : 100;
            if (progress < 1)
                progress = 1;

            worker.ReportProgress(progress, progressInfo);
        }
    }
}
