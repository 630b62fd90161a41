/*
 * Supplies a Bearer scheme whose parameter is fetched from IdentityProvider on every read.
 */
using Zentato.Network.Abstractions.Http.Interfaces;

namespace SelroLin.Security.Providers;

internal sealed class AuthProvider : IAuthProvider
{
    public string Scheme => "Bearer";
    public string Parameter => IdentityProvider.GetUserAccessToken();
}
