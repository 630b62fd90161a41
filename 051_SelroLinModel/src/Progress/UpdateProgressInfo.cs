/*
 * Progress snapshot for an update, holding the current item and total item counts given to the
 * constructor, with description, size and percentage properties.
 */
namespace SelroLin.Model.Progress
{
    public class UpdateProgressInfo
    {
        public int CurrentItem { get; private set; }
        public string Description { get; private set; }
        public long Size { get; private set; }
        public int TotalItems { get; private set; }
        public int Percentage { get; private set; }

        public UpdateProgressInfo(int currentItem, int totalItems)
        {
            CurrentItem = currentItem;
            TotalItems = totalItems;
        }
    }
}
