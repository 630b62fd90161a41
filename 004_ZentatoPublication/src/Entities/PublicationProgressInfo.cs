/*
 * Carries the state of a publication for progress reports: item counters, the current file's name
 * and size, and the current step, plus text forms for display.
 */
using Zentato.Publication.Enums;
using System;

namespace Zentato.Publication.Entities
{
    public class PublicationProgressInfo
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
                // When both counters are zero, no counter text is shown, unlike the download and
                // upload progress types; otherwise 3 of 10 gives "3/10".
                if (currentItem == 0 && totalItems == 0)
                {
                    return String.Empty;
                }
                return this.currentItem.ToString() + "/" + this.totalItems.ToString();
            }
        }
        public string SizeDescription
        {
            get
            {
                // Sizes below 1024 bytes, including zero, show as "1 KB". Larger sizes use integer
                // division, so 5000 bytes gives "4 KB".
                if (this.Size < 1024)
                {
                    return "1 KB";
                }
                return (this.Size / 1024).ToString() + " KB";
            }
        }
        public ePublicationSteps Action { get; set; }
    }
}
