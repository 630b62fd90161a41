/*
 * Read-only set of service endpoints, tenant and credentials that SignIn passes into the
 * authorization context options.
 */
namespace Zentato.IdentityClient
{
    public interface IConnectionConfig
    {
        string AuthProvider { get; }

        string Tenant { get; }

        string AccountsServiceCredentials { get; }

        string AccountsServiceAddress { get; }

        string AccessesServiceAddress { get; }
        string IdentityProviderAddress { get; }
    }
}
