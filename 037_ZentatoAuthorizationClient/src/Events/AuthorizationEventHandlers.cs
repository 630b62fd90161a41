/*
 * Declares the sender-plus-arguments signature that authorization event subscribers must match.
 */
namespace Zentato.AuthorizationClient.Events
{
    public delegate void AuthorizationEventHandler(object sender, AuthorizationEventArgs e);
}
