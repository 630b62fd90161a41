/*
 * Mutable progress state for packing files, advanced by the BackgroundWorker ReportProgress
 * extension and formatted for display.
 */
namespace SelroLin.Components.Entities
{
    public class PackerProgressInfo
    {
        private int totalItems;
        private int currentItem;
        private string description;
        private long size;

        public int TotalItems { get => totalItems; set => totalItems = value; }
        public int CurrentItem { get => currentItem; set => currentItem = value; }
        public string Description { get => description; set => description = value; }
        public long Size { get => size; set => size = value; }
        public bool CleaningComponentsFolder { get; set; }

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
                // Integer division rounds down, and anything under 1024 bytes, zero included,
                // shows as "1 KB": 2047 gives "1 KB" and 2048 gives "2 KB".
                return Size >= 1024 ? ((Size / 1024).ToString() + " KB") : "1 KB";
            }
        }
    }
}
