/*
 * Contract for a sign-in controller. Initialize stores the configs, SignIn and SignOut drive the
 * session, and plugin activation requests depend on an active session.
 */
using System.Threading.Tasks;
using Zentato.IdentityClient.Plugins;

namespace Zentato.IdentityClient
{
    public interface IIdentityControl
    {
        IIdentityStatus IdentityStatus { get; }
        IPortalPluginsManager PluginsManager { get; }
        void Initialize(IConnectionConfig connectionConfig, IProductConfig productConfig);
        Task SignIn();
        Task SignOut(bool logout = false);
        Task<IPluginActivationStatus> ActivatePlugin(string pluginLibrary);
        Task<IPluginActivationStatus> DeactivatePlugin(string pluginLibrary);
    }
}
