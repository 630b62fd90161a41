/*
 * Holds the bindable state of the loading window: its text, the bar value and the bar visibility.
 * They start as the Loading resource, 0 and Hidden. Each setter raises change notification only
 * when the new value differs from the stored one.
 */
using SelroLin.Infrastructure.Observers;
using SelroLin.Resources;
using System.Windows;

namespace SelroLin.Windows
{
    public class LoadProgressViewModel : ObservableObject
    {
        private string _loadingText;
        private int _progressBarValue;
        private Visibility _progressBarVisibility;

        public LoadProgressViewModel()
        {
            _loadingText = UpdateResources.Loading;
            _progressBarValue = 0;
            // Hidden, unlike Collapsed, still reserves the bar's layout space.
            _progressBarVisibility = Visibility.Hidden;
        }

        public string LoadingText
        {
            get => _loadingText;
            set
            {
                if (value != _loadingText)
                {
                    _loadingText = value;

                    RaisePropertyChanged(() => LoadingText);
                }
            }
        }
        
        public int ProgressBarValue
        {
            get => _progressBarValue;
            set
            {
                if (value != _progressBarValue)
                {
                    _progressBarValue = value;

                    RaisePropertyChanged(() => ProgressBarValue);
                }
            }
        }

        public Visibility ProgressBarVisibility
        {
            get => _progressBarVisibility;
            set
            {
                if (value != _progressBarVisibility)
                {
                    _progressBarVisibility = value;

                    RaisePropertyChanged(() => ProgressBarVisibility);
                }
            }
        }
    }
}
