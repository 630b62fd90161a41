/*
 * Result of a plugin activation or deactivation: whether access was granted, plus the service's
 * message code.
 */
namespace Zentato.IdentityClient.Plugins
{
    public interface IPluginActivationStatus
    {
        bool Authorized { get; }
        string MessageCode { get; }
    }
}
