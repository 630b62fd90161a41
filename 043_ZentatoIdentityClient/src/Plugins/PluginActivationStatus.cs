/*
 * Mutable carrier that the identity control fills from an authorization result when a plugin is
 * activated or deactivated.
 */
namespace Zentato.IdentityClient.Plugins
{
    internal class PluginActivationStatus : IPluginActivationStatus
    {
        public bool Authorized { get; set; }

        public string MessageCode { get; set; }

        public PluginActivationStatus()
        {
        }
    }
}
