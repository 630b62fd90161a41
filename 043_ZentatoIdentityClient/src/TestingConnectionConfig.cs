/*
 * Hard-coded connection settings. Unlike ProductionConnectionConfig, none of these values reads
 * application settings, so changing them requires a code edit. Passing an instance to Initialize
 * makes SignIn use these endpoints.
 */
namespace Zentato.IdentityClient
{
    public class TestingConnectionConfig : IConnectionConfig
    {
        public string AccessesServiceAddress { get; } = "http://apibeta.vendor.example/AccessControl/v1";

        public string AccountsServiceAddress { get; } = "http://apibeta.vendor.example/AccountsService";

        public string AccountsServiceCredentials { get; } = "<ACCOUNTS_SERVICE_CREDENTIALS>";

        public string AuthProvider { get; } = "https://authbeta.vendor.example/";

        public string IdentityProviderAddress { get; } = "https://idbeta.vendor.example";

        public string Tenant { get; } = "<AZURE_AD_TENANT>";

        public TestingConnectionConfig()
        {
        }
    }
}
