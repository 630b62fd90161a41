/*
 * Read-only snapshot of the signed-in user's session. The identity control replaces the whole
 * snapshot after each login or logout event rather than mutating it; only AccessToken can be set
 * by callers.
 */
using System.Collections.Generic;

namespace Zentato.IdentityClient
{
    public interface IIdentityStatus
    {
        int AccountID { get; }
        bool LoggedIn { get; }
        string CurrentUser { get; }
        string CurrentUserEmail { get; }
        bool Offline { get; }
        bool IsInternalUser { get; }
        int RemainingDays { get; }
        string LoginCode { get; }
        IEnumerable<string> ActivePluginLibraries { get; }
        IEnumerable<int> AccountIDs { get; }
        int DefaultAccountID { get; }
        string UserID { get; }
        string LoginMessageDetail { get; }
        string AccessToken { get; set; }
    }
}
