/*
 * Mutable progress state for an update run, advanced by the BackgroundWorker ReportProgress
 * extension, with Action naming the current eUpdateSteps step.
 */
using SelroLin.Components.Enums;

namespace SelroLin.Components.Entities
{
    public class UpdateProgressInfo
    {
        private int totalItems;
        private int currentItem;
        private string description;
        private long size;

        public int TotalItems { get => totalItems; set => totalItems = value; }
        public int CurrentItem { get => currentItem; set => currentItem = value; }
        public string Description { get => description; set => description = value; }
        public long Size { get => size; set => size = value; }

        public string ItensDescription
        {
            get
            {
                return currentItem.ToString() + "/" + totalItems.ToString();
            }
        }

        public string SizeDescription
        {
            get
            {
                // Sizes under 1024 bytes display as "1 KB"; larger sizes are whole kilobytes
                // rounded down, so 3000 gives "2 KB".
                return Size >= 1024 ? ((Size / 1024).ToString() + " KB") : "1 KB";
            }
        }

        public eUpdateSteps Action { get; set; }
    }
}
