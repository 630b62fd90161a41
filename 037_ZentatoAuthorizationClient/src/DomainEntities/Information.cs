/*
 * Supplies preset code-and-message pairs that describe why authorization ended as it did. Each
 * static property builds a fresh instance on every read, so a caller may change Code or Message on
 * the one it got without affecting later reads. The Code text equals the property name, which
 * gives callers a stable key to switch on. Message is readable text meant for display.
 */
namespace Zentato.AuthorizationClient.DomainEntities
{
    /// <summary>
    /// This class enables to provide extra details about the current status of authorization, 
    /// including detailed texts about an error occurred
    /// </summary>
    public class Information
    {
        private string _code;
        private string _message;

        public static Information WithoutValidLocalCacheAndNoInternetConnection
        {
            get { return new Information()
            { 
                Code = "WithoutValidLocalCacheAndNoInternetConnection",
                Message = "No internet connection and without valid local cache."
            }; }
        }

        /// <summary>
        /// The message points the caller to the allowAuthenticationPrompt parameter that
        /// IAuthorizationContext.GetUserInfo takes.
        /// </summary>
        public static Information NotAuthenticatedAndAuthenticationPromptNotAllowed
        {
            get { return new Information()
            {
                Code = "NotAuthenticatedAndAuthenticationPromptNotAllowed",
                Message = "User is not authenticated and authentication prompt is not allowed. If you want the authentication " 
                        + "prompt to appear, try calling the method passing 'allowAuthenticationPrompt = true.'"
            }; }
        }

        /// <summary>
        /// This and AuthorizationError differ only in which phase failed; both texts are generic
        /// and carry no detail of the cause.
        /// </summary>
        public static Information AuthenticationError
        {
            get { return new Information()
            {
                Code = "AuthenticationError",
                Message = "The authentication could not be completed."
            }; }
        }

        public static Information AuthorizationError
        {
            get { return new Information()
            {
                Code = "AuthorizationError",
                Message = "The authorization could not be completed."
            }; }
        }

        public static Information ServiceUnavailable
        {
            get { return new Information()
            {
                Code = "ServiceUnavailable",
                Message = "The requested service is unavailable."
            }; }
        }

        public static Information NetworkUnavailable
        {
            get { return new Information()
            {
                Code = "NetworkUnavailable",
                Message = "The network is unavailable."
            }; }
        }

        public static Information CanceledByUser
        {
            get { return new Information()
            {
                Code = "CanceledByUser",
                Message = "User has canceled the operation."
            }; }
        }

        /// <summary>
        /// The message ends with a trailing space, so comparisons should rely on Code rather than
        /// Message.
        /// </summary>
        public static Information NoMandatoryAccessPermissionsToRunTheApplication
        {
            get
            {
                return new Information()
                {
                    Code = "NoMandatoryAccessPermissionsToRunTheApplication",
                    Message = "The user does not have access permissions to run the application. "
                };
            }
        }

        /// <summary>
        /// Code and Message are plain settable fields with no validation, so callers can also build
        /// a custom Information.
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

    }
}
