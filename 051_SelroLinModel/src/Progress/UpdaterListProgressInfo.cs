/*
 * Mutable progress state for an update run over a list of items and their files. It tracks item
 * and file counters, a size, a description, an item percentage, an overall percentage and the
 * current eUpdateSteps step. Each setter overwrites one value, and both percentage setters store
 * at least 1.
 */
using SelroLin.Model.Updates.Enums;

namespace SelroLin.Model.Progress
{
    public class UpdaterListProgressInfo
    {
        public int TotalItems { get; private set; }
        public int TotalFiles { get; private set; }
        public int CurrentItem { get; private set; }
        public int CurrentFile { get; private set; }
        public string Description { get; private set; }
        public long Size { get; private set; }
        public string ItemsDescription { get; private set; }
        public string Sizedescription { get; private set; }
        public int Percentage { get; private set; }
        public int TotalPercentage { get; private set; }
        public eUpdateSteps UpdateStep { get; private set; }

        /// <summary>
        /// Only the item counters are set here. CurrentFile, TotalFiles, Size and both percentages
        /// start at 0, and UpdateStep starts at the enum's zero value.
        /// </summary>
        public UpdaterListProgressInfo(int totalItems)
        {
            CurrentItem = 0;
            TotalItems = totalItems;
        }

        public void SetDescription(string description)
        {
            Description = description;
        }
        public void SetUpdateStep(eUpdateSteps updateStep)
        {
            UpdateStep = updateStep;
        }
        public void SetTotalItems(int totalItems)
        {
            TotalItems = totalItems;
        }
        public void SetCurrentItem(int currentItem)
        {
            CurrentItem = currentItem;
        }
        public void SetCurrentFile(int currentFile)
        {
            CurrentFile = currentFile;
        }
        public void SetSize(long size)
        {
            Size = size;
        }
        /// <summary>
        /// SetPercentage(0) stores 1 and SetPercentage(40) stores 40; with no upper bound, 120 is
        /// kept. SetTotalPercentage follows the same rule.
        /// </summary>
        public void SetPercentage(int percentage)
        {
            Percentage = percentage;

            if (percentage < 1)
                Percentage = 1;
        }
        public void SetTotalPercentage(int totalPercentage)
        {
            TotalPercentage = totalPercentage;

            if (totalPercentage < 1)
                TotalPercentage = 1;
        }
        public void SetTotalFiles(int totalFiles)
        {
            TotalFiles = totalFiles;
        }
        /// <summary>
        /// Reset zeroes only CurrentItem and TotalItems; the file counters, size, percentages,
        /// description and step keep their values.
        /// </summary>
        public void Reset()
        {
            SetCurrentItem(0);
            SetTotalItems(0);
        }
    }
}
