/*
 * Interface over an ADAL context that exposes the context itself and an asynchronous
 * client-credential token request returning a wrapped result.
 */
using Microsoft.IdentityModel.Clients.ActiveDirectory;

using System.Threading.Tasks;

namespace Zentato.Security.Wrappers
{
    internal interface IAuthenticationContextWrapper
    {
        AuthenticationContext Context { get; }
        Task<IAuthenticationResultWrapper> AcquireTokenAsync(
            string resource, ClientCredential clientCredential);
    }
}
