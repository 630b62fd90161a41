/*
 * Exposes an Active Directory AuthenticationResult through IAuthenticationResultWrapper so callers
 * such as the IsValid extension can read its expiry and token fields behind an interface. Each
 * member forwards to the wrapped result except Authority, which always returns an empty string.
 */
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System;

namespace Zentato.Security.Wrappers
{
    internal sealed class AuthenticationResultWrapper : IAuthenticationResultWrapper
    {
        public AuthenticationResultWrapper(AuthenticationResult result)
        {
            Result = result;
        }

        public AuthenticationResult Result { get; }

        public string AccessTokenType => Result.AccessTokenType;

        public string AccessToken => Result.AccessToken;

        public DateTimeOffset ExpiresOn => Result.ExpiresOn;

        public bool ExtendedLifeTimeToken => Result.ExtendedLifeTimeToken;

        public string TenantId => Result.TenantId;

        public UserInfo UserInfo => Result.UserInfo;

        public string IdToken => Result.IdToken;

        public string Authority => "";

        public string CreateAuthorizationHeader() => Result.CreateAuthorizationHeader();
    }
}
