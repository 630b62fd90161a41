/*
 * Mutable progress record for a run over many items: the constructor fixes the total and current
 * counts, and setters fill in the current item's description, size, MD5 and upload flag as the run
 * proceeds.
 */
namespace Zentato.Publisher.Model.Commom.Entities
{
    public class PublicationProgressInfo
    {
        public int CurrentItem { get; private set; }

        public string Description { get; private set; }

        public long Size { get; private set; }

        public int TotalItems { get; private set; }

        public int Percentage { get; private set; }

        public string MD5 { get; private set; }

        public bool Uploaded { get; private set; }

        /// <summary>
        /// Percentage stays 0 until SetPercentage is called, because the constructor does not set
        /// it.
        /// </summary>
        public PublicationProgressInfo(int totalItems, int currentItem)
        {
            TotalItems = totalItems;
            CurrentItem = currentItem;
        }

        #region Methods
        public void SetCurrentItem(int currentItem)
        {
            this.CurrentItem = currentItem;
        }

        public void SetDescription(string description)
        {
            this.Description = description;
        }

        public void SetSize(long size)
        {
            this.Size = size;
        }

        public void SetTotalItems(int totalItems)
        {
            this.TotalItems = totalItems;
        }

        /// <summary>
        /// Clamps low values: 0 or -5 stores 1, while 50 or 150 is stored as given, so the smallest
        /// percentage this method stores is 1.
        /// </summary>
        public void SetPercentage(int percentage)
        {
            Percentage = percentage;
            if (percentage < 1)
            {
                Percentage = 1;
            }
        }

        public void SetMD5(string md5)
        {
            MD5 = md5;
        }

        public void SetUploaded(bool uploaded)
        {
            Uploaded = uploaded;
        }
        #endregion
    }
}
