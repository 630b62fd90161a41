using Zentato.AuthorizationClient;
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.Security.Providers;

namespace Zentato.Security.Configurations
{
    /// <summary>
    /// Represents the default configuration for the security module.
    /// </summary>
    public sealed class SecurityInternalDefaults
    {
        /// <summary>
        /// The default service URI for the Zentato API.
        /// </summary>
        public const string ZentatoApiServiceUri = "https://api.vendor.example";

        /// <summary>
        /// The default Zentato Authority for authentication.
        /// </summary>
        public const string ZentatoAuthority = "https://auth.vendor.example/vendortenant.onmicrosoft.com";

        /// <summary>
        /// The default application type.
        /// </summary>
        public static ApplicationType ApplicationType { get; private set; }

        /// <summary>
        /// The default client ID for the application.
        /// </summary>
        public static string ClientId { get; private set; }

        /// <summary>
        /// The default JWT token for authentication.
        /// </summary>
        public static string Jwt { get; private set; }

        /// <summary>
        /// Initializes the security properties with the specified application type, client ID, and JWT token if necessary.
        /// </summary>
        /// <param name="applicationTypeId">The application type ID.</param>
        /// <param name="clientId">The client ID.</param>
        /// <param name="jwt">The JWT token.</param>
        public static void InitializeSecurityProperties(int applicationTypeId, string clientId = "", string jwt = "")
        {
            // The integer is cast without a range check, so an id outside the enum's defined
            // values is stored as is.
            ApplicationType = (ApplicationType) applicationTypeId;
            // Set this before the first GetIdentityControl call, because the control reads it only
            // once, when it is created.
            ClientId = clientId;
            // A null or empty value here makes GetUserAccessToken fall back to the identity
            // control's token.
            Jwt = jwt;
        }

        /// <summary>
        /// Resets the token and client ID.
        /// </summary>
        public static void ResetToken()
        {
            // Null counts as empty, so the token then comes from the identity control.
            Jwt = null;
            // The cached control still holds the old client id, so IdentityProvider.ResetControl
            // also clears that cache.
            ClientId = null;
        }
    }
}
