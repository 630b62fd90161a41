/*
 * Plugin record deserialized by property name from the licenses service's JSON. A non-empty
 * FreeSerialNumber marks the plugin as available.
 */
namespace Zentato.IdentityClient.Plugins
{
    public class PortalPluginInfo
    {
        public string Id { get; set; }
        public string PluginID { get; set; }
        public string Name { get; set; }
        public string ProductID { get; set; }
        public string Library { get; set; }
        public string FreeSerialNumber { get; set; }
        public string ActiveSerialNumber { get; set; }

        /// <summary>
        /// Formats the plugin as its Name, so the result is null when Name is null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
