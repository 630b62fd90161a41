/*
 * Names the outcome states an authorization can report, from authorized to canceled.
 */
namespace Zentato.AuthorizationClient.Enums
{
    public enum eAuthorizationStatus
    {
        Authorized,
        Unauthorized,
        Released,
        Canceled
    }
}
