/*
 * Live connection settings. Each endpoint, the auth provider and the tenant are read once, when
 * the object is built, from the matching app setting, with a built-in default when the setting is
 * missing. The accounts service credentials are fixed in code and cannot be configured.
 */
using System.Configuration;

namespace Zentato.IdentityClient
{
    public class ProductionConnectionConfig : IConnectionConfig
    {
        public string AccessesServiceAddress { get; } = ConfigurationManager.AppSettings["accessesService"] ?? "https://accesstickets.vendor.example/v1";

        public string AccountsServiceAddress { get; } = ConfigurationManager.AppSettings["accountsService"] ?? "https://api.vendor.example/AccountsService";

        public string AccountsServiceCredentials { get; } = "<ACCOUNTS_SERVICE_CREDENTIALS>";

        public string AuthProvider { get; } = ConfigurationManager.AppSettings["authProvider"] ?? "https://auth.vendor.example/";

        public string IdentityProviderAddress { get; } = ConfigurationManager.AppSettings["identityProvider"] ?? "https://id.vendor.example";

        public string Tenant { get; } = ConfigurationManager.AppSettings["tenant"] ?? "<AZURE_AD_TENANT>";

        public ProductionConnectionConfig()
        {
        }
    }
}
