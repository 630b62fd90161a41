using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.Observers;

namespace SelroLin.ViewModels
{
    /// <summary>
    /// The updater's settings page over melreNia.config (UpdateConfigurations): the update period
    /// and the factory-update check. Reset reads them again from the file; Save writes them and
    /// tells whether the updater must be restarted to use them.
    /// </summary>
    public class ConfigurationsViewModel : ObservableObject
    {
        private int _interval;
        private bool _checkFactoryUpdate;

        public ConfigurationsViewModel()
        {
            ResetConfigurations();
        }

        public int Interval
        {
            get => _interval;
            set
            {
                if (value != _interval)
                {
                    _interval = value;
                    RaisePropertyChanged(() => Interval);
                }
            }
        }

        public bool CheckFactoryUpdate
        {
            get => _checkFactoryUpdate;
            set
            {
                if (value != _checkFactoryUpdate)
                {
                    _checkFactoryUpdate = value;
                    RaisePropertyChanged(() => CheckFactoryUpdate);
                }
            }
        }

        public void ResetConfigurations()
        {
            var updateConfig = AppInfo.GetInstance().UpdateConfig;
            if (!string.IsNullOrEmpty(updateConfig.ConfigFilePath) && System.IO.File.Exists(updateConfig.ConfigFilePath))
            {
                updateConfig.LoadConfigurations();
            }

            Interval = updateConfig.Interval;
            CheckFactoryUpdate = updateConfig.CheckFactoryUpdate;
        }

        /// <summary>
        /// done is true when a value changed and was saved: the running updater keeps the old ones.
        /// </summary>
        public void SaveConfigurations(out bool done)
        {
            var updateConfig = AppInfo.GetInstance().UpdateConfig;
            done = updateConfig.Interval != Interval || updateConfig.CheckFactoryUpdate != CheckFactoryUpdate;
            if (!done)
            {
                return;
            }

            updateConfig.Interval = Interval;
            updateConfig.CheckFactoryUpdate = CheckFactoryUpdate;
            updateConfig.SaveConfigurations();
        }
    }
}
