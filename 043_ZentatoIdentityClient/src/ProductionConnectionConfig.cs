namespace Zentato.IdentityClient
{
    /// <summary>
    /// Endpoint set used by SignIn to build the authorization context; each getter returns a
    /// constant.
    /// </summary>
    public class ProductionConnectionConfig : IConnectionConfig
    {
        public string AccessesServiceAddress { get; } = "https://accesstickets.vendor.example/v1";

        public string AccountsServiceAddress { get; } = "https://api.vendor.example/AccountsService";

        /// <summary>
        /// Passed unchanged into AuthorizationContextOptions alongside the accounts service
        /// address.
        /// </summary>
        public string AccountsServiceCredentials { get; } = "<ACCOUNTS_SERVICE_CREDENTIALS>";

        public string AuthProvider { get; } = "https://auth.vendor.example/";

        public string IdentityProviderAddress { get; } = "https://id.vendor.example";

        public string Tenant { get; } = "<AZURE_AD_TENANT>";

        public ProductionConnectionConfig()
        {
        }
    }
}
