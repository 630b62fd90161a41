/*
 * Holds the progress state for one update step while an updater list is being built: the total and
 * current item counts, a description and a size. The constructor fixes the step and the total and
 * starts the count at zero. SetProperties later takes only the description from an
 * UpdaterListProgressInfo.
 */
using SelroLin.Model.Progress;
using SelroLin.Model.Updates.Enums;

namespace SelroLin.ViewModels
{
    public class CreateUpdaterListProgressViewModel : ViewModelBase
    {
        #region Attributes

        private int _totalItems;
        private int _currentItem;
        private string? _description;
        private long _size;

        #endregion

        #region Properties

        public int TotalItems
        {
            get => _totalItems;
            set => _totalItems = value;
        }

        public int CurrentItem
        {
            get => _currentItem;
            set => _currentItem = value;
        }

        public string? Description
        {
            get => _description;
            set => _description = value;
        }

        public long Size
        {
            get => _size;
            set => _size = value;
        }

        public eUpdateSteps UpdateStep { get; set; }

        #endregion

        #region Constructor

        public CreateUpdaterListProgressViewModel(eUpdateSteps updateStep, int totalItems)
        {
            CurrentItem = 0;
            UpdateStep = updateStep;
            TotalItems = totalItems;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies only Description; TotalItems, CurrentItem and Size keep their values, and no
        /// change notification is raised because the field is written directly.
        /// </summary>
        public void SetProperties(UpdaterListProgressInfo updaterListProgressInfo)
        {
            _description = updaterListProgressInfo.Description;
        }

        #endregion
    }
}
