namespace Zentato.AuthorizationClient.Enums
{
    /// <summary>
    /// No explicit values are given, so reordering members changes their numbers.
    /// </summary>
    public enum eAuthorizationAction
    {
        /// <summary>
        /// Consume a new access.
        /// </summary>
        Consume,

        /// <summary>
        /// Release an access.
        /// </summary>
        Release,

        /// <summary>
        /// Renew an access.
        /// </summary>
        Renew,

        /// <summary>
        /// Gets the user information.
        /// </summary>
        GetUserInfo
    }
}
