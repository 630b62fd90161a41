/*
 * Mutable progress snapshot for an installation, holding item counters, a description and a step
 * label, each changed through its own setter. It also holds a percentage that SetPercentage never
 * lets fall below 1.
 */
namespace SelroLin.Model.Progress
{
    public class InstallProgressInfo
    {
        public int TotalItems { get; private set; }
        public int CurrentItem { get; private set; }
        public string Description { get; private set; }
        public string InstallationStep { get; private set; }
        public int Percentage { get; private set; }

        /// <summary>
        /// The counter starts at item 0, while Description and InstallationStep start null and
        /// Percentage starts at 0 until set.
        /// </summary>
        public InstallProgressInfo(int totalItems)
        {
            CurrentItem = 0;
            TotalItems = totalItems;
        }

        public void SetDescription(string description)
        {
            Description = description;
        }
        public void SetInstallationStep(string installationStep)
        {
            InstallationStep = installationStep;
        }
        public void SetTotalItems(int totalItems)
        {
            TotalItems = totalItems;
        }
        public void SetCurrentItem(int currentItem)
        {
            CurrentItem = currentItem;
        }
        public void SetPercentage(int percentage)
        {
            // Values below 1 become 1, so 0 or -5 both store 1. There is no upper bound, so 120 is
            // kept as given.
            Percentage = percentage;

            if (percentage < 1)
                Percentage = 1;
        }
    }
}
