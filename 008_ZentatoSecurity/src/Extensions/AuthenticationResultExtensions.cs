/*
 * Treats a wrapped authentication result as valid only while its expiry is more than seven minutes
 * away.
 */
using Zentato.Security.Wrappers;
using System;

namespace Zentato.Security.Extensions
{
    internal static class AuthenticationResultExtensions
    {
        internal static bool IsValid(this IAuthenticationResultWrapper authResult) => 
            authResult.ExpiresOn > DateTimeOffset.UtcNow.AddMinutes(7);
    }
}
