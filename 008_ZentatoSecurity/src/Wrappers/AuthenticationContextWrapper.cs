/*
 * Holds one ADAL AuthenticationContext for a given authority and acquires tokens through it with
 * client credentials, returning each result inside an AuthenticationResultWrapper.
 */
using Microsoft.IdentityModel.Clients.ActiveDirectory;

using System;
using System.Threading.Tasks;

namespace Zentato.Security.Wrappers
{
    internal sealed class AuthenticationContextWrapper : IAuthenticationContextWrapper
    {
        public AuthenticationContextWrapper(string authority, bool validateAuthority)
        {
            // Created once here and reused for every token request made on this instance.
            Context = new AuthenticationContext(authority, validateAuthority);
        }

        public AuthenticationContext Context { get; }

        public async Task<IAuthenticationResultWrapper> AcquireTokenAsync(
            string resource, ClientCredential clientCredential)
        {
            return new AuthenticationResultWrapper(await Context.AcquireTokenAsync(resource, clientCredential));
        }
    }
}
