/*
 * Supplies a Bearer scheme, and each read of Parameter fetches the current token from
 * IdentityProvider.
 */
using Zentato.Network.Abstractions.Http.Interfaces;

namespace Zentato.Publisher.Security.Providers
{
    internal sealed class AuthProvider : IAuthProvider
    {
        public string Scheme => "Bearer";
        public string Parameter => IdentityProvider.GetUserAccessToken();    
    }
}
