/*
 * Holds mutable progress state that is passed as the user state of BackgroundWorker reports. The
 * ReportProgress extension advances it, and this class formats it for display.
 */
using Zentato.Download.eNums;
using System;

namespace Zentato.Download.Entities
{
    public class DownloadProgressInfo
    {
        private int totalItems;
        
        public int TotalItems
        {
            get { return totalItems; }
            set { totalItems = value; }
        }

        private int currentItem;
        
        public int CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private long size;

        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Formats the counters as current/total, for example 3/10.
        /// </summary>
        public string ItensDescription { get { return currentItem + "/" + totalItems; } }

        public string SizeDescription
        {
            get
            {
                // Any size under 1024 bytes, including 0, shows as 1 KB. Larger sizes are
                // truncated, so 2047 shows as 1 KB and 2048 as 2 KB.
                if (Size < 1024) return "1 KB";
                return Size / 1024 + " KB";
            }
        }

        public eDownloadSteps Action { get; set; }
    }
}
