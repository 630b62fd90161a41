/*
 * Builds a Bearer authorization header from the current user access token, which may come from the
 * configured JWT.
 */
using System.Net.Http.Headers;

namespace Zentato.Security.Providers
{
    public static class AuthHeaderProvider
    {
        public static AuthenticationHeaderValue GetAuthHeader() =>
            new AuthenticationHeaderValue("Bearer", IdentityProvider.GetUserAccessToken());
    }
}
