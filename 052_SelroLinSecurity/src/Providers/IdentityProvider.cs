using Zentato.IdentityClient;
using SelroLin.Security.Configurations;
using CultureInfoProvider = Zentato.Globalization.CultureInfoProvider;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace SelroLin.Security.Providers;

public static class IdentityProvider
{
    private static ZentatoIdentityControl? _identityControl;

    private const string SUB_CLAIM = "sub";
    private const string USERNAME_CLAIM = "http://promobid.zentato.com/identity/security/claims/username";
    private const string DEFAULT_ACCOUNT_ID_CLAIM = "http://promobid.zentato.com/identity/security/claims/defaultaccountid";
    private const string INTERNAL_USER_CLAIM = "http://promobid.zentato.com/identity/security/claims/promobinternaluser";

    public static ZentatoIdentityControl GetIdentityControl()
    {
        // Created lazily and cached; ResetControl clears it so the next call builds a new one.
        if (_identityControl is null)
        {
            var productConfig = new ProductConfig(SecurityInternalDefaults.ApplicationType, SecurityInternalDefaults.ClientId, default, default, CultureInfoProvider.GetDefaultCulture().Name);

            _identityControl = new ZentatoIdentityControl(new ProductionConnectionConfig(), productConfig);
        }

        return _identityControl;
    }

    public static void ResetControl()
    {
        _identityControl = null;
        // Clears the stored JWT too, so after a reset only the sign-in token can be returned.
        SecurityInternalDefaults.ResetToken();
    }

    internal static string GetUserAccessToken()
    {
        var jwt = SecurityInternalDefaults.Jwt;
        var accessToken = GetIdentityControl()?.IdentityStatus?.AccessToken;

        // verify if both tokens are expired - if so, reset control to enable new jwt requisition
        if (TokenVerification.IsTokenExpired(jwt) && TokenVerification.IsTokenExpired(accessToken))
        {
            ResetControl();
            GetIdentityControl().SignIn();
            jwt = SecurityInternalDefaults.Jwt;
            accessToken = GetIdentityControl()?.IdentityStatus?.AccessToken;
        }

        // The stored JWT wins over the sign-in token whenever it is non-empty, even if it has
        // expired.
        return !string.IsNullOrEmpty(jwt) ? jwt : accessToken!;
    }

    /// <summary>
    /// Gets the current signed-in user's ID.
    /// </summary>
    /// <returns>The user ID when signed in, otherwise <c>null</c>.</returns>
    public static string? GetUserId()
    {
        var userId = GetIdentityControl()?.IdentityStatus?.UserID;
        // Falls back to the "sub" claim of the stored JWT when the identity status has no user ID.
        return string.IsNullOrEmpty(userId) ? GetClaimFromJwt(SecurityInternalDefaults.Jwt, SUB_CLAIM) : userId;
    }

    /// <summary>
    /// Gets the current signed-in user's name.
    /// </summary>
    /// <returns>The user name when signed in, otherwise <c>null</c>.</returns>
    public static string? GetUserName()
    {
        var userName = GetIdentityControl()?.IdentityStatus?.CurrentUser;
        return string.IsNullOrEmpty(userName) ? GetClaimFromJwt(SecurityInternalDefaults.Jwt, USERNAME_CLAIM) : userName;
    }

    /// <summary>
    /// Gets the selected account ID of the signed-in user.
    /// </summary>
    /// <returns>The account ID when selected, otherwise <c>0</c>.</returns>
    public static int GetAccountId()
    {
        // A missing status and an account ID of 0 both count as unset and fall back to the claim.
        var accountId = GetIdentityControl()?.IdentityStatus?.AccountID ?? 0;
        if (accountId == 0)
        {
            accountId = int.TryParse(GetClaimFromJwt(SecurityInternalDefaults.Jwt, DEFAULT_ACCOUNT_ID_CLAIM), out var claimAccountId) ? claimAccountId : 0;
        }

        return accountId;
    }

    /// <summary>
    /// Gets whether the signed-in user is an internal user.
    /// </summary>
    /// <returns><c>True</c> if the user is an internal user, otherwise <c>false</c>.</returns>
    public static bool IsInternalUser()
    {
        var isInternalUser = GetIdentityControl()?.IdentityStatus?.IsInternalUser ?? false;
        if (!isInternalUser)
        {
            // Only a claim that parses as a boolean and is true counts; any other value gives
            // false.
            isInternalUser = bool.TryParse(GetClaimFromJwt(SecurityInternalDefaults.Jwt, INTERNAL_USER_CLAIM), out var claimInternalUser) && claimInternalUser;
        }

        return isInternalUser;
    }

    /// <summary>
    /// Returns null for an empty token, an unreadable token or a missing claim instead of throwing.
    /// </summary>
    private static string? GetClaimFromJwt(string? jwt, string claimType)
    {
        if (string.IsNullOrEmpty(jwt)) return null;

        try
        {
            var jwtToken = new JwtSecurityTokenHandler().ReadJwtToken(jwt);
            return jwtToken.Claims.FirstOrDefault(c => c.Type == claimType)?.Value;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
