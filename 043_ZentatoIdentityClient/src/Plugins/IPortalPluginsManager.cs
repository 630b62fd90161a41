/*
 * Queries the plugins registered to an account. RequestAvailablePlugins narrows the result of
 * RequestAllPlugins. A non-null permittedPluginsIDs keeps only plugins whose PluginID it contains.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zentato.IdentityClient.Plugins
{
    public interface IPortalPluginsManager
    {
        Task<IEnumerable<PortalPluginInfo>> RequestAllPlugins(string accountID, string accessToken,
            IEnumerable<string> permittedPluginsIDs = null);
        Task<IEnumerable<PortalPluginInfo>> RequestAvailablePlugins(string accountID, string accessToken,
            IEnumerable<string> permittedPluginsIDs = null);
    }
}
