/*
 * Advances a shared progress object by one item and reports it through
 * BackgroundWorker.ReportProgress, passing the object as user state, so every call counts exactly
 * one item.
 */
using SelroLin.Components.Entities;
using System;
using System.ComponentModel;
using System.IO;

namespace SelroLin.Components.Extensions
{
    public static class BackgroundWorkerExtensions
    {
        public static void ReportProgress(this BackgroundWorker worker, PackerProgressInfo progressInfo, FileInfo item)
        {
            if (progressInfo == null || item == null)
                throw new ArgumentNullException();

            progressInfo.CurrentItem++;
            progressInfo.Description = item.Name;
            progressInfo.Size = item.Length;
            // The percentage is computed after the increment and kept within 1..100: with
            // TotalItems 3 the calls give 33, 66 and 100; TotalItems 0 gives 100 without dividing;
            // 1 of 300 rounds to 0 and is raised to 1.
            var progress = progressInfo.CurrentItem < progressInfo.TotalItems ? (100 * progressInfo.CurrentItem) / progressInfo.TotalItems : 100;
            progress = progress >= 1 ? progress : 1;

            worker.ReportProgress(progress, progressInfo);
        }

        public static void ReportProgress(this BackgroundWorker worker, UpdateProgressInfo progressInfo)
        {
            if (progressInfo == null)
                throw new ArgumentNullException();

            progressInfo.CurrentItem++;

            var progress = progressInfo.CurrentItem < progressInfo.TotalItems ? (100 * progressInfo.CurrentItem) / progressInfo.TotalItems : 100;
            progress = progress >= 1 ? progress : 1;

            worker.ReportProgress(progress, progressInfo);
        }
    }
}
