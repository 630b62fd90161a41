/*
 * Advances an upload progress record by one item, copies the item's name, size, MD5 and uploaded
 * flag into it, and reports a percentage through the worker.
 */
using Zentato.Publication.Entities.Upload;
using System;
using System.ComponentModel;

namespace Zentato.Publication.Extensions.Upload
{
    public static class BackgroundWorkerExtensions
    {
        public static void ReportProgress(this BackgroundWorker worker, UploaderProgressInfo progressInfo, UploaderItem item)
        {
            if (progressInfo == null || item == null)
            {
                throw new ArgumentNullException();
            }

            progressInfo.CurrentItem++;
            progressInfo.Description = item.Name;
            progressInfo.Size = item.Size;
            progressInfo.MD5 = item.MD5;
            progressInfo.Uploaded = item.Uploaded;

            // For example, 5 of 8 gives 62 by integer division. A count at or past the total gives
            // 100, and results below 1 are raised to 1, so a zero total never divides.
            int currentProgress = progressInfo.CurrentItem < progressInfo.TotalItems ? (100 * progressInfo.CurrentItem / progressInfo.TotalItems) : 100;
            if (currentProgress < 1)
            {
                currentProgress = 1;
            }
            worker.ReportProgress(currentProgress, progressInfo);
        }
    }
}
