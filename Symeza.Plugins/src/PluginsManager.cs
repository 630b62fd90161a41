namespace Symeza.Plugins
{
    /// <summary>
    /// The plugins that the customer bought. A purchase is granted by the product's store, which no
    /// stand-in here grants: no plugin is enabled.
    /// </summary>
    public class PluginsManager
    {
        private static readonly PluginsManager _instance = new PluginsManager();

        private PluginsManager()
        {
        }

        public static PluginsManager GetInstance()
        {
            return _instance;
        }

        public bool PluginIsEnabled(string plugin)
        {
            return false;
        }
    }
}
