/*
 * Supplies the localized loading text for a loading view and notifies bindings only when that text
 * is replaced with a different value.
 */
using SelroLin.Resources.UpdateResources;

namespace SelroLin.ViewModels
{
    internal class LoadingViewModel : ViewModelBase
    {
        private string _loadingText;

        public LoadingViewModel()
        {
            _loadingText = UpdateResources.Loading;
        }

        public string LoadingText
        {
            get => _loadingText;
            set
            {
                if (value != _loadingText)
                { _loadingText = value; RaisePropertyChanged(() => LoadingText); }
            }
        }
    }
}
