/*
 * Advances a publication progress record by one file, copies that file's name and length into it,
 * and reports a percentage through the worker.
 */
using Zentato.Publication.Entities;
using System;
using System.ComponentModel;
using System.IO;

namespace Zentato.Publication.Extensions
{
    public static class BackgroundWorkerExtensions
    {
        public static void ReportProgress(this BackgroundWorker worker, PublicationProgressInfo progressInfo, FileInfo item)
        {
            if (progressInfo == null || item == null)
            {
                throw new ArgumentNullException();
            }

            progressInfo.CurrentItem++;
            progressInfo.Description = item.Name;
            progressInfo.Size = item.Length;

            // For example, 1 of 200 gives 0, which is raised to 1, while a TotalItems of zero
            // gives 100 instead of dividing by zero. The worker must allow progress reports.
            int currentProgress = progressInfo.CurrentItem < progressInfo.TotalItems ? (100 * progressInfo.CurrentItem / progressInfo.TotalItems) : 100;
            if (currentProgress < 1)
            {
                currentProgress = 1;
            }
            worker.ReportProgress(currentProgress, progressInfo);
        }
    }
}
