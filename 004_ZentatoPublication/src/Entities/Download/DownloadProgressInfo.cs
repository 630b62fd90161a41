/*
 * Carries the state of a download for progress reports: item counters, the current file's name and
 * size, and the current step, plus text forms for display.
 */
using Zentato.Publication.Enums;
using System;

namespace Zentato.Publication.Entities.Download
{
    public class DownloadProgressInfo
    {
        private int totalItems;
        private int currentItem;
        private string description;
        private long size;

        public int TotalItems
        {
            get { return totalItems; }
            set { totalItems = value; }
        }
        public int CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        public long Size
        {
            get { return size; }
            set { size = value; }
        }
        public string ItensDescription
        {
            get
            {
                // Always shows the counter pair; for example, item 3 of 10 gives "3/10", and "0/0"
                // before anything starts.
                return this.currentItem.ToString() + "/" + this.totalItems.ToString();
            }
        }
        public string SizeDescription
        {
            get
            {
                // Sizes below 1024 bytes, including zero, show as "1 KB". Larger sizes use integer
                // division, so 2047 bytes gives "1 KB" and 2048 gives "2 KB".
                if (this.Size < 1024)
                {
                    return "1 KB";
                }
                return (this.Size / 1024).ToString() + " KB";
            }
        }
        public eDownloadSteps Action { get; set; }
    }
}
