namespace Zentato.AuthorizationClient.Infrastructure
{
    /// <summary>
    /// Default values for Authentication.
    /// </summary>
    public static class Defaults
    {
        /// <summary>
        /// Timeout to wait a response after make a request to the accessesService.
        /// </summary>
        internal const int TimeOutSeconds = 50;

        /// <summary>
        /// Time, in seconds, to renew the authentication token.
        /// </summary>
        internal const int RenewalTimerSeconds = 600;

        /// <summary>
        /// The authentication method Basic, to be used in a request header.
        /// </summary>
        internal const string BasicAuthMethod = "Basic";

        /// <summary>
        /// The authentication method Bearer, to be used in a resquest header.
        /// </summary>
        internal const string BearerAuthMethod = "Bearer";

        /// <summary>
        /// URN prefix used to compose the resource ID to generate and validate claims.
        /// </summary>
        internal const string ResourceUriPrefix = "urn:zentato:"; 
    }
}
