/*
 * Describes the authentication result fields used in this module, so code like the IsValid
 * extension depends on this interface rather than the concrete result type.
 */
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System;

namespace Zentato.Security.Wrappers
{
    internal interface IAuthenticationResultWrapper
    {
        AuthenticationResult Result { get; }
        string AccessTokenType { get; }
        string AccessToken { get; }
        DateTimeOffset ExpiresOn { get; }
        bool ExtendedLifeTimeToken { get; }
        string TenantId { get; }
        UserInfo UserInfo { get; }
        string IdToken { get; }
        string Authority { get; }
        string CreateAuthorizationHeader();
    }
}
