namespace Zentato.AuthorizationClient
{
    using System;
    using System.Text;

    /// <summary>
    /// The Authorization context options class.
    /// </summary>
    public class AuthorizationContextOptions : IAuthorizationContextOptions
    {
        /// <summary>
        /// The auth provider.
        /// </summary>
        private readonly string _authProvider;

        /// <summary>
        /// The cache file path.
        /// </summary>
        private readonly string _cacheFilePath;

        /// <summary>
        /// The zentato accesses service Address.
        /// </summary>
        private readonly string _accessesServiceAddress;

        /// <summary>
        /// The identity provider Address.
        /// </summary>
        private readonly string _identityProviderAddress;

        /// <summary>
        /// The zentato accounts service Address.
        /// </summary>
        private readonly string _accountsServiceAddress;

        /// <summary>
        /// The zentato accounts service credentials.
        /// </summary>
        private readonly string _accountsServiceCredentials;

        /// <summary>
        /// The tenant.
        /// </summary>
        private readonly string _tenant;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationContextOptions"/> class.
        /// </summary>
        /// <param name="authProvider">
        /// The authentication provider Address.
        /// </param>
        /// <param name="tenant">
        /// The tenant.
        /// </param>
        /// <param name="accountsServiceAddress">
        /// The accounts service address.
        /// </param>
        /// <param name="accountsServiceCredentials">
        /// The accounts service credentials.
        /// </param>
        /// <param name="accessesServiceAddress">
        /// The application resource identifier.
        /// </param>
        /// <param name="identityProviderAddress">
        /// The identity provider address.
        /// </param>
        /// <param name="cacheFilePath">
        /// The cache file path.
        /// </param>
        public AuthorizationContextOptions(string authProvider, string tenant, string accountsServiceAddress, string accountsServiceCredentials, string accessesServiceAddress, string identityProviderAddress, string cacheFilePath = null)
        {
            // Every argument is stored as given, with no null checks. A null cacheFilePath is
            // passed on as is, and FileCache then falls back to its own per-client path.
            this._authProvider = authProvider;
            this._tenant = tenant;
            this._accessesServiceAddress = accountsServiceAddress;
            this._accountsServiceAddress = accountsServiceAddress;
            this._accountsServiceCredentials = accountsServiceCredentials;
            // This assignment decides the value that both AccessesServiceAddress and
            // ApplicationResourceId return.
            this._accessesServiceAddress = accessesServiceAddress;
            this._identityProviderAddress = identityProviderAddress;
            this._cacheFilePath = cacheFilePath;        
        }

        /// <summary>
        /// Gets the access control service Address.
        /// </summary>
        public string AccessesServiceAddress
        {
            get
            {
                return this._accessesServiceAddress;
            }
        }

        /// <summary>
        /// Gets the account service Address.
        /// </summary>
        public string AccountsServiceAddress
        {
            get
            {
                return this._accountsServiceAddress;
            }
        }

        /// <summary>
        /// Gets the accounts service basic authentication token.
        /// </summary>
        public string AccountsServiceBasicAuthToken
        {
            get
            {
                // GetBytes throws ArgumentNullException when the credentials are null. For
                // example, the credentials "ab" encode to "YWI=".
                byte[] byteAuth = Encoding.UTF8.GetBytes(this._accountsServiceCredentials);
                return Convert.ToBase64String(byteAuth);
            }
        }

        /// <summary>
        /// Gets the application resource identifier.
        /// </summary>
        public string ApplicationResourceId
        {
            get
            {
                // This returns the same field as AccessesServiceAddress, so the accesses service
                // address also serves as the resource identifier.
                return this._accessesServiceAddress;
            }
        }

        /// <summary>
        /// Gets the authority.
        /// </summary>
        public string Authority
        {
            get
            {
                // This is plain string concatenation with no separator added, so authProvider must
                // already end with one. For example, "A/" and "t" give "A/t", but "A" and "t" give
                // "At".
                return this._authProvider + this._tenant;
            }
        }

        /// <summary>
        /// Gets the authentication provider .
        /// </summary>
        public string AuthProvider
        {
            get
            {
                return this._authProvider;
            }
        }

        /// <summary>
        /// Gets the list of preconfigured base Addresses.
        /// </summary>
        public string[] BaseAddressesAccessControl
        {
            get
            {
                // A new array is built on every read, so a caller that changes it does not affect
                // other callers. Entries can be null if the constructor got nulls.
                return new[]
                {
                    this._accessesServiceAddress, 
                    this._authProvider, 
                    this._identityProviderAddress
                };
            }
        }

        /// <summary>
        /// Gets the cache file path.
        /// </summary>
        public string CacheFilePath
        {
            get
            {
                return this._cacheFilePath;
            }
        }

        /// <summary>
        /// Gets the Address of identity provider.
        /// </summary>
        public string IdentityProviderAddress
        {
            get
            {
                return this._identityProviderAddress;
            }
        }
        
        /// <summary>
        /// Gets the tenant.
        /// </summary>
        public string Tenant
        {
            get
            {
                return this._tenant;
            }
        }
    }
}
