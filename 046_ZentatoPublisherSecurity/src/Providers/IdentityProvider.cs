/*
 * Keeps one lazily built identity control, created from the values in SecurityInternalDefaults,
 * and answers user queries from it. Each user getter asks the control's identity status first and
 * falls back to a claim in the stored JWT when that gives nothing usable. GetUserAccessToken signs
 * in again when both tokens are expired, and ResetControl clears the cached control and the stored
 * ids under one lock.
 */
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.IdentityClient;
using Zentato.Publisher.Globalization.Providers;
using Zentato.Publisher.Security.Configurations;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace Zentato.Publisher.Security.Providers
{
    public static class IdentityProvider
    {
        private static ZentatoIdentityControl _identityControl;
        private static readonly object _lock = new object();


        ///<summary> Controlador de Cliente de Domínio </summary>
        public static ZentatoIdentityControl GetIdentityControl()
        {
            // The outer test skips the lock once the control exists, and the inner test stops two
            // threads that both saw null from building two controls.
            if (_identityControl == null)
            {
                lock (_lock)
                {
                    if (_identityControl == null)
                    {
                        // ApplicationType and ClientId are read only here, so
                        // InitializeSecurityProperties must run before the first call, and later
                        // changes apply only after ResetControl.
                        var productConfig = new ProductConfig(SecurityInternalDefaults.ApplicationType, SecurityInternalDefaults.ClientId,
                                                              null, null, CultureInfoProvider.GetDefaultCulture().Name);
                        _identityControl = new ZentatoIdentityControl(new ProductionConnectionConfig(), productConfig);
                    }
                }
            }
            return _identityControl;
        }

        /// <summary> Reseta o controlador atual e os Ids usados em comunicação com APIs </summary>
        public static void ResetControl()
        {
            lock (_lock)
            {
                // The next GetIdentityControl call then builds a new control from whatever
                // defaults are stored at that time.
                _identityControl = null;
                SecurityInternalDefaults.ResetToken();
            }
        }

        /// <summary> Obtém o Id do usuário atualmente logado </summary>
        public static string GetUserId()
        {
            // A missing control, a missing status or an empty UserID falls back to the sub claim,
            // and the result is null when neither source has a value.
            var userId = GetIdentityControl()?.IdentityStatus?.UserID;
            if (string.IsNullOrEmpty(userId))
            {
                userId = GetClaimFromJwt(SecurityInternalDefaults.Jwt, "sub");
            };
            return userId;
        }

        /// <summary> Obtém o Nome do usuário atualmente logado </summary>
        public static string GetUserName()
        {
            var userName = GetIdentityControl()?.IdentityStatus?.CurrentUser;
            if (string.IsNullOrEmpty(userName))
            {
                userName = GetClaimFromJwt(SecurityInternalDefaults.Jwt, "http://promobid.zentato.com/identity/security/claims/username");
            }
            return userName;
        }

        /// <summary> Obtém o AccountId do usuário atualmente logado </summary>
        public static int GetAccountId()
        {
            // A missing status and an AccountID of 0 both count as absent. For example, a claim of
            // "42" gives 42, while a missing or non-numeric claim gives 0.
            var accountId = GetIdentityControl()?.IdentityStatus?.AccountID ?? 0;
            if (accountId == 0)
            {
                var claimAccountId = GetClaimFromJwt(SecurityInternalDefaults.Jwt, "http://promobid.zentato.com/identity/security/claims/defaultaccountid");
                accountId = int.TryParse(claimAccountId, out int parsedId) ? parsedId : 0;
            }
            return accountId;
        }

        /// <summary> Checa se o usuário é interno </summary>
        public static bool IsInternalUser()
        {
            var isInternalUser = GetIdentityControl()?.IdentityStatus?.IsInternalUser ?? false;
            if (!isInternalUser)
            {
                var claimValue = GetClaimFromJwt(SecurityInternalDefaults.Jwt, "http://promobid.zentato.com/identity/security/claims/promobinternaluser");
                // TryParse ignores case, so "True" gives true, while "1" or a missing claim gives
                // false.
                isInternalUser = bool.TryParse(claimValue, out bool parsedValue) && parsedValue;
            }
            return isInternalUser;
        }

        /// <summary> Obtém o token de acesso do usuário atualmente logado </summary>
        internal static string GetUserAccessToken()
        {
            var jwtToken = SecurityInternalDefaults.Jwt;
            var accessToken = GetIdentityControl()?.IdentityStatus?.AccessToken;

            // An unreadable or empty token counts as not expired, so sign-in repeats only when
            // both tokens decode and are past their exp.
            if (TokenVerification.IsTokenExpired(jwtToken) && TokenVerification.IsTokenExpired(accessToken))
            {
                // Resetting first forces a new control before SignIn. The Jwt is read again
                // afterward because the reset set it to null.
                ResetControl();
                var identity = GetIdentityControl();
                identity.SignIn();
                jwtToken = SecurityInternalDefaults.Jwt;
                accessToken = identity?.IdentityStatus?.AccessToken;
            }

            // A non-empty stored JWT takes priority over the control's access token.
            return !string.IsNullOrEmpty(jwtToken) ? jwtToken : accessToken;
        }

        private static string GetClaimFromJwt(string jwt, string claimType)
        {
            if (string.IsNullOrEmpty(jwt))
            {
                return null;
            }

            // A malformed token yields null, the same result as an empty token or a missing claim.
            try
            {
                var tokenHandler = new JwtSecurityTokenHandler();
                var token = tokenHandler.ReadJwtToken(jwt);
                var claim = token.Claims.FirstOrDefault(c => c.Type == claimType);
                return claim?.Value;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
