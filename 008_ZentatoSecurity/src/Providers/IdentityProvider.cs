/*
 * Lazily builds one identity control from the security defaults and the default culture name. It
 * then answers the token, account and internal-user queries from that control's identity status,
 * and ResetControl discards the control together with the stored token and client ID.
 */
using Zentato.IdentityClient;
using Zentato.Security.Configurations;
using System.Collections.Generic;

namespace Zentato.Security.Providers
{
    public static class IdentityProvider
    {
        /// <summary>
        /// ApplicationType and ClientId are read only when this is first built, so later
        /// InitializeSecurityProperties calls take effect only after ResetControl.
        /// </summary>
        private static ZentatoIdentityControl _identityControl;

        public static ZentatoIdentityControl GetIdentityControl()
        {
            if (_identityControl is null)
            {
                var productConfig = new ProductConfig(
                    SecurityInternalDefaults.ApplicationType,
                    SecurityInternalDefaults.ClientId,
                    null,
                    null,
                    Globalization.CultureInfoProvider.GetDefaultCulture().Name);

                _identityControl = new ZentatoIdentityControl(new ProductionConnectionConfig(), productConfig);
            }

            return _identityControl;
        }

        internal static string GetUserAccessToken()
        {
            // A JWT passed to InitializeSecurityProperties takes precedence; otherwise the
            // identity status supplies the token, which may be null.
            if (string.IsNullOrEmpty(SecurityInternalDefaults.Jwt))
                return GetIdentityControl()?.IdentityStatus?.AccessToken;

            return SecurityInternalDefaults.Jwt;
        }

        public static IEnumerable<int> GetUserAccountIds() =>
            GetIdentityControl()?.IdentityStatus?.AccountIDs;

        public static int GetUserDefaultAccountId()
        {
            // Returns 0 when no identity status is available.
            if (GetIdentityControl()?.IdentityStatus is null)
                return 0;

            return GetIdentityControl().IdentityStatus.DefaultAccountID;
        }

        public static bool IsInternalUser() =>
            !(GetIdentityControl()?.IdentityStatus is null) &&
            GetIdentityControl().IdentityStatus.IsInternalUser;

        public static void ResetControl()
        {
            _identityControl = null;
            SecurityInternalDefaults.ResetToken();
        }
    }
}
