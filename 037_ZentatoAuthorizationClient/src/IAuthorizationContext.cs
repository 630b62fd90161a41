using Zentato.AuthorizationClient.DomainEntities;
using Zentato.Identity.Security.Claims;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace Zentato.AuthorizationClient
{
    /// <summary>
    /// Defines the basic methods and properties required to orchestrate the authorization process. 
    /// </summary>
    public interface IAuthorizationContext
    {
        /// <summary>
        /// The application ID, usually generated from Azure Active Directory.
        /// </summary>
        string ClientID { get; }

        /// <summary>
        /// Acquires the main access for the application.
        /// </summary>
        /// <param name="forceSignIn">Forces to prompt the user for a new authentication. Default value is <c>false.</c></param>
        /// <returns>The result of the access authentication. </returns>
        Task AcquireMainAccess(bool forceSignIn = false);

        /// <summary>
        /// Acquires a new authorization, not associated to the main application authorization.
        /// </summary>
        /// <param name="library">The library (assembly name) that should be authorized in the Zentato Licencing Management.</param>
        /// <returns>The result of the access authentication. </returns>
        Task<AuthorizationResult> AcquireAccess(string library);


        /// <summary>
        /// The library (assembly name) that was informed in the context constructor, used to authorize the application.
        /// </summary>
        string MainLibrary { get; }

        /// <summary>
        /// Releases the main access of the application.
        /// </summary>
        /// <param name="signOut">If <c>true</c>, clear all tokens from the cache before releasing. Default value is <c>false.</c></param>
        /// <returns>The result of the access authentication. </returns>
        Task ReleaseMainAccess(bool signOut = false);

        /// <summary>
        /// Releases an authorization, not associated to the main application authorization.
        /// </summary>
        /// <param name="library">The library (assembly name) that should be released in the current context.</param>
        /// <returns>The result of the access authentication. </returns>
        Task<AuthorizationResult> ReleaseAccess(string library);

        /// <summary>
        /// Gets all user information from the identity provider and the Zentato's identity server.
        /// </summary>
        /// <param name="allowAuthenticationPrompt">If <c>true</c>, prompts a window to allow the user acquire a new
        ///                                         access to the application.
        ///                                         Default value is <c>true</c>.</param>
        /// <returns>A list of <see cref="ZentatoClaim"/> containing the user's information</returns>
        Task<List<ZentatoClaim>> GetUserInfo(bool allowAuthenticationPrompt = true);

        /// <summary>
        /// An object containing the configuration for the current instance of <see cref="AuthorizationContext"/>.
        /// </summary>
        IAuthorizationContextOptions AuthorizationContextOptions { get; }
    }
}
