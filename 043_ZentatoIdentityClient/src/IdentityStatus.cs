/*
 * Settable implementation of the session snapshot, filled in by the identity control's login event
 * processing. Properties that are not assigned keep their defaults. AccountIDs and UserID stay
 * null, and DefaultAccountID stays 0, when the user-info claims are absent or the user-info
 * request fails.
 */
using System.Collections.Generic;

namespace Zentato.IdentityClient
{
    internal class IdentityStatus : IIdentityStatus
    {
        public int AccountID { get; set; }

        public IEnumerable<int> AccountIDs { get; set; }

        public IEnumerable<string> ActivePluginLibraries { get; set; }

        public string CurrentUser { get; set; }

        public string CurrentUserEmail { get; set; }

        public int DefaultAccountID { get; set; }

        public bool IsInternalUser { get; set; }

        public bool LoggedIn { get; set; }

        public string LoginCode { get; set; }

        public string LoginMessageDetail { get; set; }

        public string AccessToken { get; set; }

        public bool Offline { get; set; }

        public int RemainingDays { get; set; }

        public string UserID { get; set; }

        public IdentityStatus()
        {
        }
    }
}
