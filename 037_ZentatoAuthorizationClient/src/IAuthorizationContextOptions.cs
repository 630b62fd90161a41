using System.Security.Cryptography.X509Certificates;

namespace Zentato.AuthorizationClient
{
    /// <summary>
    /// Defines the required properties to be used as options in <see cref="Authorization.AuthorizationContext"/>
    /// </summary>
    public interface IAuthorizationContextOptions
    {
        /// <summary>
        /// The file path for the encrypted token cache generated
        /// </summary>
        string CacheFilePath { get; }
        /// <summary>
        /// Unlike CacheFilePath and BaseAddressesAccessControl, the members from here to Authority
        /// carry no documentation; only the option set is defined.
        /// </summary>
        string AuthProvider { get; }
        string Tenant { get; }
        string ApplicationResourceId { get; }
        string AccountsServiceBasicAuthToken { get; }
        string AccountsServiceAddress { get; }
        /// <summary>
        /// AccessesServiceAddress is the base to which AppAccessBuilder appends "/Claims" to form
        /// the claims endpoint.
        /// </summary>
        string AccessesServiceAddress { get; }
        string IdentityProviderAddress { get; }
        string Authority { get; }

        /// <summary>
        /// Get or set the base address used to filter the use of authorization 
        /// library using Validation<c>.SetValidationRule</c>.
        /// </summary>
        string[] BaseAddressesAccessControl { get; }
        
        
    }
}
