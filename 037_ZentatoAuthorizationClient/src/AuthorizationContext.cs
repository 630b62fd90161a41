/*
 * Authenticates a user through ADAL with a file-backed token cache, then consumes, releases or
 * periodically renews an authorization for the main library or for plugin libraries. The public
 * entry points feed the private AcquireAccess, ReleaseAccess and RenewAccess, which call
 * Execute_Consume, Execute_Release or Execute_Renew; each of those runs Authenticate,
 * BuildAppAccess and Authorize in that order. Shared state is the user email and name, access
 * token, cache expiration, and AccountID, which Authorize sets and BuildAppAccess reuses. The
 * renew timer starts only after a consumed authorization and stops on a main release or a failed
 * renewal. Both events must have subscribers before any acquire, release or renewal runs, and
 * outcomes are reported through those events and AuthorizationResult values rather than
 * exceptions.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Symeza.DataAccess.Services;
using Zentato.AuthorizationClient.AccessControl.Builders;
using Zentato.AuthorizationClient.AccessControl.Entities;
using Zentato.AuthorizationClient.AccessControl.Factories;
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.AuthorizationClient.Enums;
using Zentato.AuthorizationClient.Events;
using Zentato.AuthorizationClient.Infrastructure;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using Zentato.Entities.Identity;
using System.Threading;
using Zentato.AuthorizationClient.Repositories;
using Zentato.AuthorizationClient.UI;
using Zentato.Identity.Security.Claims;

namespace Zentato.AuthorizationClient
{
    /// <summary>
    /// Check and hold the authorization to run Zentato applications.
    /// <para/>
    /// Checks if a user is authenticated, and request its authorization information to
    /// the authorization services. Holds the authorization to run Zentato application.
    /// </summary>
    public class AuthorizationContext : IAuthorizationContext
    {
        /// <summary>
        /// ADAL Authentication context.
        /// </summary>
        AuthenticationContext _authenticationContext;

        /// <summary>
        /// Timer which renews the authorization.
        /// </summary>
        System.Timers.Timer _authorizationRenewTimer;

        #region Events

        /// <summary>
        /// Session is opened.
        /// </summary>
        public event AuthorizationEventHandler AuthorizationContextRunningEvent;

        /// <summary>
        /// Session is closed.
        /// </summary>
        public event AuthorizationEventHandler AuthorizationContextClosingEvent;

        #endregion Events

        #region Properties

        /// <summary>
        /// User's email.
        /// </summary>
        public string UserEmail { get; private set; }

        /// <summary>
        /// User's name.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Selected Account.
        /// </summary>
        public int AccountID { get; private set; }

        /// <summary>
        /// Cache expiration date.
        /// </summary>
        public DateTime? CacheExpirationDate { get; private set; }

        /// <summary>
        /// Cache file path.
        /// </summary>
        public string CurrentCacheFilePath
        {
            get
            {
                // Gives null when there is no context or token cache to read a path from.
                if (_authenticationContext == null || _authenticationContext.TokenCache == null)
                {
                    return null;
                }

                // The as cast gives null when the cache is not a FileCache, so callers can get
                // null even while a cache exists.
                return (_authenticationContext.TokenCache as FileCache)?.CachePath;
            }
        }


        /// <summary>
        /// Client Id (a.k.a Application Id).
        /// </summary>
        public string ClientID { get; private set; }

        /// <summary>
        /// Raw token from the last successful Authenticate call; set to null after a completed
        /// release or a forced sign-in.
        /// </summary>
        public string AccessToken { get; private set; }

        /// <summary>
        /// Authorization context type.
        /// </summary>
        public ApplicationType ApplicationType { get; private set; }

        /// <summary>
        /// Read from the MainLibrary entry of the extra flow parameters; a release whose library
        /// equals it also resets AccountID and stops the renew timer.
        /// </summary>
        public string MainLibrary { get; private set; }

        /// <summary>
        /// Supplies the cache path, identity provider, authority, service addresses and the
        /// accounts service Basic token used by the methods below.
        /// </summary>
        public IAuthorizationContextOptions AuthorizationContextOptions{ get; private set; }

        #endregion Properties
        
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationContext"/> class.
        /// </summary>
        /// <param name="authorizationContextOptions">Conteto options obtained from the context configuration.</param>
        /// <param name="clientID">Client Id.</param>
        /// <param name="applicationType">Authorization context type.</param>
        /// <param name="extraFlowParameter">Parameter correspondent to the key and value passed by to the add authorization in the flow.</param>
        public AuthorizationContext(IAuthorizationContextOptions authorizationContextOptions, string clientID, ApplicationType applicationType, Tuple<string, string> extraFlowParameter) : this(authorizationContextOptions, clientID, applicationType, new List<Tuple<string, string>> { extraFlowParameter })
        {}

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthorizationContext"/> class.
        /// </summary>      
        /// <param name="authorizationContextOptions">Conteto options obtained from the context configuration.</param>
        /// <param name="clientID">Client Id.</param>
        /// <param name="applicationType">Authorization context type.</param>
        /// <param name="extraFlowParameters">The flow extra parameters formatted in a IList<Tuple<string, string>>.</param>
        public AuthorizationContext(IAuthorizationContextOptions authorizationContextOptions, string clientID, ApplicationType applicationType, IList<Tuple<string, string>> extraFlowParameters = null)
        {
            ClientID = clientID;
            ApplicationType = applicationType;
            this.AuthorizationContextOptions = authorizationContextOptions;
            // The single-tuple constructor wraps its one parameter in a list before reaching here;
            // Authenticate later turns these pairs into a query string for every token request.
            ExtraFlowParameters = extraFlowParameters.ToFlowParametersTuple();
            MainLibrary = ExtraFlowParameters.GetValue("MainLibrary");

            // The lowercase application type name goes after a fixed prefix, so an ApplicationType
            // of Plugin gives urn:zentato:plugin.
            var resource = new Uri("urn:zentato:" + ApplicationType.ToString().ToLower());

            // The same cache instance is later read by CurrentCacheFilePath and by BuildAppAccess
            // for its local file, and is cleared on forced sign-in, sign-out or duplicate tokens.
            var cache = new FileCache(this.AuthorizationContextOptions.CacheFilePath, clientID, new Uri(this.AuthorizationContextOptions.IdentityProviderAddress), new Uri(authorizationContextOptions.AuthProvider), authorizationContextOptions.Tenant, resource);
            
            // The false argument turns off ADAL authority validation for the configured authority.
            _authenticationContext = new AuthenticationContext(this.AuthorizationContextOptions.Authority, false, cache, new HttpClientFactory());
            // 600000 ms is ten minutes; the timer is created stopped and keeps firing at that
            // interval once started until something stops it.
            _authorizationRenewTimer = new System.Timers.Timer(600000);
            // The handler reads ApplicationType and MainLibrary when it fires, so renewals always
            // target the context's own type and main library, never a plugin library.
            _authorizationRenewTimer.Elapsed += (sender, args) => RenewAccess(ApplicationType, MainLibrary);
        }

        /// <summary>
        /// Key and value pairs sent with every token request and searched for the MainLibrary
        /// entry.
        /// </summary>
        public IList<Tuple<string, string>> ExtraFlowParameters { get; private set; }

        #endregion Ctors

        #region Methods

        /// <summary>
        /// Acquires the authentication and authorization to run the zentato.
        /// </summary>
        /// <param name="forceSignIn">Forces the authentication, even if there's a valid authentication token.</param>
        public async Task AcquireMainAccess(bool forceSignIn = false)
        {
            // Uses the context's own application type and main library and raises events;
            // forceSignIn first releases the current authorization and clears the token cache.
            await AcquireAccess(ApplicationType, MainLibrary, forceSignIn, true);
        }

        /// <summary>
        /// Acquires the authentication and authorization with the Plugin to run the zentato.
        /// </summary>
        /// <returns>The authorization result.</returns>
        public async Task<AuthorizationResult> AcquireAccess(string library)
        {
            // Plugin acquisitions never force sign-in and raise no events, so the caller learns
            // the outcome only from the returned result.
            return await AcquireAccess(ApplicationType.Plugin, library, false, false);
        }

        /// <summary>
        /// Release the authorization and the authentication for the Zentato.
        /// </summary>
        /// <param name="signOut">Forces the signOut, erasing the authentication token from the cache.</param>
        public async Task ReleaseMainAccess(bool signOut = false)
        {
            // Releases the main library with events; signOut also clears the token cache and lets
            // local sign-out go ahead even when the server release fails.
            await ReleaseAccess(ApplicationType, MainLibrary, signOut, true);
        }

        /// <summary>
        /// Release the authorization with the Plugin for the Zentato.
        /// </summary>
        /// <returns>The authorization result.</returns>
        public async Task<AuthorizationResult> ReleaseAccess(string library)
        {
            // Plugin releases raise no events and never sign out; the returned flag follows the
            // release semantics described in ReleaseAccess.
            return await ReleaseAccess(ApplicationType.Plugin, library, false, false);
        }

        /// <summary>
        /// Retrieves information about the user authenticated.
        /// </summary>
        /// <returns>The claims of the authorized user.</returns>
        public async Task<List<ZentatoClaim>> GetUserInfo(bool allowAuthenticationPrompt = true)
        {
            Authentication authentication = null;
            // Connectivity is checked against the access-control addresses; offline this method
            // throws at once instead of trying cached tokens.
            var isNetworkAvailable = Connectivity.CheckNetworkAvailable(this.AuthorizationContextOptions.BaseAddressesAccessControl) == Connectivity.eConnectionState.Connected;

            if (!isNetworkAvailable)
            {
                throw new HttpRequestException(Information.NetworkUnavailable.Message);
            }

            try
            {
                // Starts silently; allowAuthenticationPrompt is passed as retryAuto, so
                // Authenticate may still escalate to a prompt only when it is true.
                PromptBehavior promptBehavior = PromptBehavior.Never;
                    
                authentication = await Authenticate(eAuthorizationAction.GetUserInfo, promptBehavior, isNetworkAvailable, ApplicationType, MainLibrary, allowAuthenticationPrompt);
                AppAccess appAccess = BuildAppAccess(authentication, isNetworkAvailable);

                // Claims come only from a Consumed authorization; the exception thrown for any
                // other status is itself caught by the general handler below, so callers see the
                // AuthenticationError message for it too.
                Authorization authorization = await Authorize(authentication, appAccess);

                if (authorization.AccessStatus == eAccessStatus.Consumed)
                    return authorization.Claims;
                else
                    throw new Exception(Information.AuthorizationError.Message);
            }
            catch (AdalException authenticationException)
            {
                // With prompting disallowed, Authenticate rethrows user_interaction_required,
                // which becomes this specific message; this throw leaves the method because
                // sibling catch blocks do not catch it.
                if (authenticationException.ErrorCode == "user_interaction_required")
                {
                    throw new Exception(Information.NotAuthenticatedAndAuthenticationPromptNotAllowed.Message);
                }
                LogService.WriteErrorLog(authenticationException);
                throw new Exception(Information.AuthenticationError.Message);
            }
            catch (Exception ex)
            {
                // Every other failure is logged and replaced by one generic authentication
                // message, hiding its original type.
                LogService.WriteErrorLog(ex);
                throw new Exception(Information.AuthenticationError.Message);
            }
        }


        /// <summary>
        /// Acquires the authentication and authorization for a library or for the main library if the parameter it's not filled.
        /// </summary>
        /// <param name="applicationType">Authorization context type.</param>
        /// <param name="library">Library to assure authorization.</param>
        /// <param name="forceSignIn">Forces the authentication, even if there's a valid authentication token.</param>
        /// <returns>The authorization result.</returns>
        async Task<AuthorizationResult> AcquireAccess(ApplicationType applicationType, string library = null, bool forceSignIn = false, bool throwEvent = false)
        {
            // Both events need subscribers even when throwEvent is false, so plugin calls also
            // throw here without them; this is thrown, not turned into a result.
            if (AuthorizationContextRunningEvent == null)
                throw new ArgumentNullException("AuthorizationContextRunningEvent");

            if (AuthorizationContextClosingEvent == null)
                throw new ArgumentNullException("AuthorizationContextClosingEvent");

            var success = false;
            Information information = null;
            // Checked once per call; the flag chooses the prompt behavior and which information is
            // reported for transport errors.
            var isNetworkAvailable = Connectivity.CheckNetworkAvailable(this.AuthorizationContextOptions.BaseAddressesAccessControl) == Connectivity.eConnectionState.Connected;

            try
            {
                // The timer stays stopped unless the consume below yields Consumed, so a failed
                // acquire leaves no renewals running.
                _authorizationRenewTimer.Stop();

                Authorization authorization;
                if (forceSignIn)
                {
                    // Forced sign-in needs the server release, so offline it gives up; a Release
                    // event with success false maps to the running event in
                    // InvokeAuthorizationEvent, since nothing was released.
                    if (!isNetworkAvailable)
                    {
                        success = false;

                        // Informs about the closed session with the event.
                        if (throwEvent)
                        {
                            InvokeAuthorizationEvent(eAuthorizationAction.Release, success, Information.NetworkUnavailable);
                        }

                        return new AuthorizationResult(success, Information.NetworkUnavailable);
                    }

                    // Release authenticates with Never, though Authenticate can still escalate to
                    // Auto when online and interaction is required.
                    authorization = await Execute_Release(isNetworkAvailable, applicationType, library);

                    if (authorization.AccessStatus == eAccessStatus.Released)
                    {
                        // With the cache emptied, the consume below has no token to reuse, so its
                        // Auto prompt asks the user to sign in again.
                        _authenticationContext.TokenCache.Clear();

                        CacheExpirationDate = null;
                        AccessToken = null;
                        UserEmail = String.Empty;
                        UserName = String.Empty;
                        // AccountID is reset only for the main library, so the next consume may
                        // get RequiresAccount and show the account picker again.
                        if (library == MainLibrary)
                        {
                            AccountID = 0;
                            _authorizationRenewTimer.Stop();
                        }
                    }
                    else
                    {
                        success = false;

                        // Informs about the closed session with the event.
                        if (throwEvent)
                        {
                            // A release that did not complete keeps the session, so this too
                            // raises the running event.
                            InvokeAuthorizationEvent(eAuthorizationAction.Release, success, Information.AuthorizationError, authorization.NestedAuthorizations);
                        }

                        return new AuthorizationResult(success, Information.AuthorizationError);
                    }
                }

                // Runs for both paths; without forceSignIn a cached token lets Auto finish without
                // a window.
                authorization = await Execute_Consume(isNetworkAvailable, applicationType, library);
                if (authorization.AccessStatus == eAccessStatus.Consumed)
                {
                    // Renewals restart only here; an offline Consumed still counts as success but
                    // carries NetworkUnavailable information.
                    _authorizationRenewTimer.Start();
                    if (!isNetworkAvailable)
                    {
                        information = Information.NetworkUnavailable;
                    }
                }
                else
                {

                    // Offline failure means no usable cached token; online failure is reported as
                    // an authentication error.
                    if (!isNetworkAvailable)
                    {
                        information = Information.WithoutValidLocalCacheAndNoInternetConnection;
                    }
                    else
                    {
                        information = Information.AuthenticationError;
                    }
                }

                success = (authorization.AccessStatus == eAccessStatus.Consumed);
                // Informs about the opened session with the event.
                if (throwEvent)
                {
                    // success true raises the running event, false the closing event.
                    InvokeAuthorizationEvent(eAuthorizationAction.Consume, success, information, authorization.NestedAuthorizations);
                }

                // Unlike ReleaseAccess, the flag here is the success itself and information is
                // null for an online success.
                return new AuthorizationResult(success, information);
            }
            catch (AdalException authenticationException)
            {
                Information informacao;
                // These codes reach here only after Authenticate has used its own retries, such as
                // dropping to a silent attempt when the network fails.
                if (authenticationException.ErrorCode == "authentication_canceled")
                {
                    informacao = Information.CanceledByUser;
                }
                else if (authenticationException.ErrorCode == "network_not_available")
                {
                    informacao = Information.WithoutValidLocalCacheAndNoInternetConnection;
                }
                else if (authenticationException.ErrorCode == "authentication_ui_failed")
                {
                    informacao = Information.ServiceUnavailable;
                }
                else
                {
                    informacao = Information.AuthenticationError;
                }


                // Informs about the closed session with the event.
                if (throwEvent)
                {
                    // Error events carry no nested authorizations.
                    InvokeAuthorizationEvent(eAuthorizationAction.Consume, false, informacao);
                }

                LogService.WriteErrorLog(authenticationException);
                return new AuthorizationResult(false, informacao);
            }
            catch (Exception ex)
            {
                Information errorInformation;
                // Transport failures are told apart by the connectivity check taken at the start:
                // online means the service failed, offline means no usable local cache.
                if ((ex is HttpRequestException || ex is TimeoutException) && isNetworkAvailable)
                {
                    errorInformation = Information.ServiceUnavailable;
                }
                else if ((ex is HttpRequestException || ex is TimeoutException) && !isNetworkAvailable)
                {
                    errorInformation = Information.WithoutValidLocalCacheAndNoInternetConnection;
                }
                else if (ex is System.OperationCanceledException)
                {
                    // Execute_Consume throws this when no account is picked, so a closed picker
                    // reads as a user cancel.
                    errorInformation = Information.CanceledByUser;
                }
                else if (ex is System.UnauthorizedAccessException)
                {
                    // The exception text is appended to the shared Information message for this
                    // case.
                    errorInformation = Information.NoMandatoryAccessPermissionsToRunTheApplication;
                    errorInformation.Message += ex.Message;
                }
                else if (ex is System.AggregateException)
                {
                    // Only the first inner exception's message is appended to the information.
                    errorInformation = Information.AuthorizationError;
                    errorInformation.Message += " - " + ex.InnerException.Message;
                }
                else
                {
                    errorInformation = Information.AuthorizationError;
                    errorInformation.Message += " - " + ex.Message;
                }

                // Informs about the closed session with the event.
                if (throwEvent)
                {
                    InvokeAuthorizationEvent(eAuthorizationAction.Consume, false, errorInformation);
                }

                LogService.WriteErrorLog(ex);
                return new AuthorizationResult(false, errorInformation);
            }
        }

        /// <summary>
        /// Release the authorization and the authentication for the Zentato or for a library.
        /// </summary>
        /// <param name="applicationType">Authorization context type.</param>
        /// <param name="library">Library which authorization will be removed.</param>
        /// <param name="signOut">Forces the signOut, erasing the authentication token from the cache.</param>
        /// <returns>The authorization result.</returns>
        async Task<AuthorizationResult> ReleaseAccess(ApplicationType applicationType, string library = null, bool signOut = false, bool throwEvent = false)
        {
            if (AuthorizationContextRunningEvent == null)
                throw new ArgumentNullException("AuthorizationContextRunningEvent");

            if (AuthorizationContextClosingEvent == null)
                throw new ArgumentNullException("AuthorizationContextClosingEvent");

            var success = false;
            Information information = null;
            var isNetworkAvailable = Connectivity.CheckNetworkAvailable(this.AuthorizationContextOptions.BaseAddressesAccessControl) == Connectivity.eConnectionState.Connected;

            try
            {
                // Release needs the network; offline it returns at once and leaves the cache,
                // token, account and timer untouched.
                if (!isNetworkAvailable)
                {
                    success = false;

                    // Informs about the closed session with the event.
                    if (throwEvent)
                    {
                        InvokeAuthorizationEvent(eAuthorizationAction.Release, success, Information.NetworkUnavailable);
                    }

                    // The flag is the negation of success, so true here means the release did not
                    // happen.
                    return new AuthorizationResult(!success, Information.NetworkUnavailable);
                }
                
                Authorization authorization;

                try
                {
                    // Any failure of the server release is caught here, ADAL errors included.
                    authorization = await Execute_Release(isNetworkAvailable, applicationType, library);
                }
                catch
                {
                    // With signOut a failed release is treated as Released so local sign-out still
                    // happens; without it the failure goes to the outer handlers.
                    if (signOut)
                        authorization = new Authorization() { AccessStatus = eAccessStatus.Released };
                    else
                        throw;
                }

                if (authorization.AccessStatus == eAccessStatus.Released)
                {
                    // Only signOut clears the token cache and expiration; a plain release keeps
                    // cached tokens for a later silent sign-in.
                    if (signOut)
                    {
                        _authenticationContext.TokenCache.Clear();
                        CacheExpirationDate = null;
                    }
                    AccessToken = null;
                    UserEmail = String.Empty;
                    UserName = String.Empty;
                    // A main library release also resets the account and stops renewals; a plugin
                    // release leaves both alone.
                    if (library == MainLibrary)
                    {
                        AccountID = 0;
                        _authorizationRenewTimer.Stop();
                    }
                    success = true;
                }
                else if (authorization.AccessStatus == eAccessStatus.Denied)
                {
                    success = false;
                    information = Information.AuthenticationError;
                }
                else
                {
                    success = false;
                    information = Information.AuthorizationError;
                }

                // Informs about the closed session with the event.
                if (throwEvent)
                {
                    // For Release, success true maps to the closing event and false to the running
                    // event.
                    InvokeAuthorizationEvent(eAuthorizationAction.Release, success, information, authorization.NestedAuthorizations);
                }

                // Example: a completed release sets success true, so the caller gets false with
                // null information; a Denied status gives true with AuthenticationError.
                return new AuthorizationResult(!success, information);
            }
            catch (AdalException authenticationException)
            {
                Information informacao;
                if (authenticationException.ErrorCode == "authentication_canceled")
                {
                    informacao = Information.CanceledByUser;
                }
                else if (authenticationException.ErrorCode == "network_not_available")
                {
                    informacao = Information.WithoutValidLocalCacheAndNoInternetConnection;
                }
                else if (authenticationException.ErrorCode == "authentication_ui_failed")
                {
                    informacao = Information.ServiceUnavailable;
                }
                else
                {
                    informacao = Information.AuthenticationError;
                }

                // Informs about the closed session with the event.
                if (throwEvent)
                {
                    InvokeAuthorizationEvent(eAuthorizationAction.Release, false, informacao);
                }

                LogService.WriteErrorLog(authenticationException);
                // With success still false, as when Execute_Release throws, the caller gets true
                // along with the mapped information.
                return new AuthorizationResult(!success ,informacao);
            }
            catch (Exception ex)
            {
                Information errorInformation;
                // This handler has no branches for cancellation or missing permissions, so those
                // exceptions fall through to AuthorizationError with their message appended.
                if ((ex is HttpRequestException || ex is TimeoutException) && isNetworkAvailable)
                {
                    errorInformation = Information.ServiceUnavailable;
                }
                else if ((ex is HttpRequestException || ex is TimeoutException) && !isNetworkAvailable)
                {
                    errorInformation = Information.WithoutValidLocalCacheAndNoInternetConnection;
                }
                else if (ex is System.AggregateException)
                {
                    errorInformation = Information.AuthorizationError;
                    errorInformation.Message += " - " + ex.InnerException.Message;
                }
                else
                {
                    errorInformation = Information.AuthorizationError;
                    errorInformation.Message += " - " + ex.Message;
                }

                // Informs about the closed session with the event.
                if (throwEvent)
                {
                    InvokeAuthorizationEvent(eAuthorizationAction.Release, false, errorInformation);
                }

                LogService.WriteErrorLog(ex);
                return new AuthorizationResult(!success, errorInformation);
            }
        }

        /// <summary>
        /// Renews the authorization and the authentication for the Zentato and library.
        /// </summary>
        /// <param name="applicationType">Authorization context type.</param>
        /// <param name="library">Library which authentication will be renewed.</param>
        private async void RenewAccess(ApplicationType applicationType, string library = null)
        {
            // Runs from the timer's Elapsed handler on a timer thread; being async void, nothing
            // awaits it, and results go out only through Renew events.
            if (AuthorizationContextRunningEvent == null)
                throw new ArgumentNullException("AuthorizationContextRunningEvent");

            if (AuthorizationContextClosingEvent == null)
                throw new ArgumentNullException("AuthorizationContextClosingEvent");

            var success = false;
            Information information = null;
            var isNetworkAvailable = Connectivity.CheckNetworkAvailable(this.AuthorizationContextOptions.BaseAddressesAccessControl) == Connectivity.eConnectionState.Connected;

            try
            {
                // Renewal authenticates silently, with escalation to Auto when online and
                // interaction is required.
                var authorization = await Execute_Renew(isNetworkAvailable, applicationType, library);

                // On Consumed the timer stays enabled for the next tick; any other status stops it
                // until a later acquire succeeds.
                if (authorization.AccessStatus == eAccessStatus.Consumed)
                {
                    _authorizationRenewTimer.Start();
                    success = true;
                }
                else
                {
                    _authorizationRenewTimer.Stop();
                    success = false;
                    information = Information.AuthenticationError;
                }

                // An offline renewal that succeeded from the cache still reports
                // NetworkUnavailable as information.
                if (success && !isNetworkAvailable)
                {
                    information = Information.NetworkUnavailable;
                }

                // Informs about the renewed authorization with the event.
                InvokeAuthorizationEvent(eAuthorizationAction.Renew, success, information, authorization.NestedAuthorizations);
            }
            catch (AdalException authenticationException)
            {
                Information informacao;
                if (authenticationException.ErrorCode == "authentication_canceled")
                {
                    informacao = Information.CanceledByUser;
                }
                else if (authenticationException.ErrorCode == "network_not_available")
                {
                    informacao = Information.WithoutValidLocalCacheAndNoInternetConnection;
                }
                else if (authenticationException.ErrorCode == "authentication_ui_failed")
                {
                    informacao = Information.ServiceUnavailable;
                }
                else
                {
                    informacao = Information.AuthenticationError;
                }

                // A failed renewal stops the timer and raises the closing event, because Renew
                // maps success false to closing.
                _authorizationRenewTimer.Stop();
                InvokeAuthorizationEvent(eAuthorizationAction.Renew, false, informacao);

                LogService.WriteErrorLog(authenticationException);
            }
            catch (Exception ex)
            {
                Information errorInformation;
                if ((ex is HttpRequestException || ex is TimeoutException) && isNetworkAvailable)
                {
                    errorInformation = Information.ServiceUnavailable;
                }
                else if ((ex is HttpRequestException || ex is TimeoutException) && !isNetworkAvailable)
                {
                    errorInformation = Information.WithoutValidLocalCacheAndNoInternetConnection;
                }
                else if (ex is System.AggregateException)
                {
                    errorInformation = Information.AuthorizationError;
                    errorInformation.Message += " - " + ex.InnerException.Message;
                }
                else
                {
                    errorInformation = Information.AuthorizationError;
                    errorInformation.Message += " - " + ex.Message;
                }

                // Same outcome as the ADAL branch: no further renewals and a closing event
                // carrying the mapped information.
                _authorizationRenewTimer.Stop();
                InvokeAuthorizationEvent(eAuthorizationAction.Renew, false, errorInformation);

                LogService.WriteErrorLog(ex);
            }
        }

        async Task<Authorization> Execute_Consume(bool isNetworkAvailable, ApplicationType applicationType, string library = null)
        {
            // Auto may show a sign-in window when no usable cached token exists; offline it
            // switches to Never so only the cache is used.
            PromptBehavior promptBehavior = PromptBehavior.Auto;
            if (!isNetworkAvailable)
            {
                promptBehavior = PromptBehavior.Never;
            }

            Authentication authentication = await Authenticate(eAuthorizationAction.Consume, promptBehavior, isNetworkAvailable,applicationType, library);
            AppAccess appAccess = BuildAppAccess(authentication, isNetworkAvailable);

            Authorization authorization = await Authorize(authentication, appAccess);


            // Caso não exista uma conta informada, será preciso escolhê-la.
            //
            if (authorization.AccessStatus == eAccessStatus.RequiresAccount)
            {
                // Only the keys of AvailableAccounts are taken as account ids; PickAccount fills
                // in names from the accounts repository.
                var accounts = authorization.LastAccess.AvailableAccounts
                    .Select(a => new Account() { AccountID = a.Key }).ToList();

                // With no available accounts the RequiresAccount authorization is returned as is,
                // and AcquireAccess reports it as a failure.
                if (accounts != null && accounts.Count > 0)
                {
                    // Blocks until the picker window closes.
                    var selectedAccount = PickAccount(accounts);

                    // A positive id is applied and the access is rebuilt and authorized again;
                    // zero, which PickAccount returns when the repository gives no accounts,
                    // cancels the acquisition.
                    if (selectedAccount > 0)
                    {
                        authentication.AccountId = selectedAccount;

                        // BuildAppAccess keeps this explicit AccountId, since it only copies
                        // AccountID when none is set.
                        appAccess = BuildAppAccess(authentication, isNetworkAvailable);

                        authorization = await Authorize(authentication, appAccess);
                    }
                    else
                    {
                        throw new OperationCanceledException();
                    }
                }
            }

            return authorization;
        }

        async Task<Authorization> Execute_Release(bool isNetworkAvailable, ApplicationType applicationType, string library = null)
        {
            Authentication authentication = null;

            // Never prompts, but with retryAuto left true Authenticate moves to Auto when online
            // and interaction is required, so a release can still show a window.
            PromptBehavior promptBehavior = PromptBehavior.Never;
            
            authentication = await Authenticate(eAuthorizationAction.Release, promptBehavior, isNetworkAvailable,applicationType, library);
            AppAccess appAccess = BuildAppAccess(authentication, isNetworkAvailable);

            return await Authorize(authentication, appAccess);
        }

        async Task<Authorization> Execute_Renew(bool isNetworkAvailable, ApplicationType applicationType, string library = null)
        {
            PromptBehavior promptBehavior = PromptBehavior.Never;

            Authentication authentication = await Authenticate(eAuthorizationAction.Renew, promptBehavior, isNetworkAvailable,applicationType, library);
            // Offline the renewal counts as Consumed once a cached token is found, without
            // contacting the access service or returning nested authorizations.
            if (!isNetworkAvailable)
            {
                return new Authorization() {AccessStatus = eAccessStatus.Consumed};
            }

            AppAccess appAccess = BuildAppAccess(authentication, isNetworkAvailable);
            return await Authorize(authentication, appAccess);
        }



        /// <summary>
        /// Check if the user and the application to be run is authenticated.
        /// </summary>
        /// <param name="action">Authorization action.</param>
        /// <param name="behavior">Prompt Behavior</param>
        /// <param name="isNetworkAvailable">Whether the network is available.</param>
        /// <param name="applicationType">Authorization context type.</param>
        /// <param name="zentatoLibrary">Library to assure authentication.</param>
        /// <param name="retryAuto">Allows retrying with user interface when it is required.</param>
        /// <returns>Returns an Authentication object.</returns>

        async Task<Authentication> Authenticate(eAuthorizationAction action, PromptBehavior behavior, bool isNetworkAvailable,ApplicationType applicationType,
                                                string zentatoLibrary = null, bool retryAuto = true)
        {
            
            try
            {
                AuthenticationResult result = null;
                // The extra flow parameters go to ADAL as extra query parameters of the sign-in
                // request.
                var flowParameters = ExtraFlowParameters.ToQueryString();
                // The resource URI is built from the context's own ApplicationType, not from the
                // applicationType argument, so plugin calls authenticate against the main
                // application's resource. For example, Plugin and Desktop both give
                // urn:zentato:desktop when the context was created as Desktop.
                var resource = new Uri("urn:zentato:" + ApplicationType.ToString().ToLower());


                // ADAL's parameter order is resource, client id, redirect URI, platform
                // parameters, user and extra query string, so ApplicationResourceId is the
                // requested resource and the urn value is sent as the redirect URI; AnyUser lets
                // any cached user's token match.
                result = await _authenticationContext.AcquireTokenAsync(this.AuthorizationContextOptions.ApplicationResourceId, ClientID,
                    resource, new PlatformParameters(behavior), UserIdentifier.AnyUser, flowParameters);

                // When UserInfo is null the previous email and name are kept.
                if (result.UserInfo != null)
                {
                    UserEmail = result.UserInfo.DisplayableId;
                    UserName = result.UserInfo.GivenName;
                }

                // Takes the clock time of ExpiresOn without its offset.
                CacheExpirationDate = result.ExpiresOn.DateTime;

                AccessToken = result.AccessToken;

                // The header, token, library, type and action travel to BuildAppAccess and
                // Authorize; AccountId is left for BuildAppAccess or account picking to set.
                return new Authentication(result.CreateAuthorizationHeader(), result.AccessToken, zentatoLibrary, applicationType, action);
            }
            catch (AdalException authenticationException)
            {
                // Example: an Auto attempt failing with network_not_available retries once with
                // Never and retryAuto false, so the silent attempt cannot bounce back to a prompt.
                if (authenticationException.ErrorCode == "network_not_available" && behavior != PromptBehavior.Never)
                {
                    return await Authenticate(action, PromptBehavior.Never, isNetworkAvailable, applicationType,zentatoLibrary, false);
                }

                // If the flow without user interface requires interaction and the property retryAuto is set, retry the authentication with user interface
                if (authenticationException.ErrorCode == "user_interaction_required"
                && behavior == PromptBehavior.Never && isNetworkAvailable && retryAuto)
                {
                    // The retry runs with Auto, so this branch cannot repeat even though retryAuto
                    // is true again.
                    return await Authenticate(action, PromptBehavior.Auto, isNetworkAvailable, applicationType,zentatoLibrary);
                }

                if (authenticationException.ErrorCode == "multiple_matching_tokens_detected")
                {
                    LogService.WriteErrorLog(authenticationException);
                    // Clearing the whole cache drops the duplicates; the retry then finds no
                    // cached token, so a Never attempt raises user_interaction_required and may
                    // escalate to Auto.
                    _authenticationContext.TokenCache.Clear();

                    return await Authenticate(action, behavior, isNetworkAvailable,applicationType, zentatoLibrary, retryAuto);
                }

                // It's an expected error, it has to be treated at the upper level.
                throw authenticationException;
            }
        }
        
        AppAccess BuildAppAccess(Authentication authentication, bool isNetworkAvailable)
        {
            // The bearer token from Authenticate authorizes the requester that the producer uses
            // against the access service.
            var token = new AuthenticationHeaderValue("Bearer", authentication.TokenId);

            var webRequester = new WebApiRequester(Symeza.DataAccess.Enums.eMediaType.Json, token);

            // A builder is fabricated from the library, the authentication and the network flag,
            // then wrapped in the producer that fills the AppAccess.
            var accessBuilderFactory = new AccessBuilderFactory(authentication.ZentatoLibrary, authentication, isNetworkAvailable);
            var builder = accessBuilderFactory.Fabricate();

            var appAccessBuilder = new AppAccessProducer(builder);

            // An account chosen earlier, which Authorize stores in AccountID, is carried over
            // unless this authentication already names one, as after PickAccount.
            if (!authentication.AccountId.HasValue && AccountID > 0)
            {
                authentication.AccountId = AccountID;
            }

            // Stays empty only without a context or cache; a cache that is not a FileCache gives
            // null instead.
            var localFilePath = string.Empty;
            if (_authenticationContext != null && _authenticationContext.TokenCache != null)
            {
                localFilePath = (_authenticationContext.TokenCache as FileCache)?.LocalFile;
            }

            // MainLibrary is passed alongside the authentication's own library.
            appAccessBuilder.ProduceAccess(webRequester, this.AuthorizationContextOptions.AccessesServiceAddress, authentication, MainLibrary, localFilePath);
            return appAccessBuilder.GetAppAccess();
        }
        
        /// <summary>
        /// Defines the authorization to the user into the Zentato context.
        /// </summary>
        /// <param name="authentication">Authentication of the user.</param>
        /// <param name="access">Application access to be authorized.</param>
        /// <returns>Returns an Authorization object.</returns>
        private async Task<Authorization> Authorize(Authentication authentication, AppAccess access)
        {
            Authorization authorization = new Authorization(access);

            // Task para não travar a thread da UI.
            var authorizationTask = new Task(() => authorization.Process(authentication.AuthorizationAction));
            // Process runs on a thread-pool task while this method awaits it.
            authorizationTask.Start();

            // If Process throws, the await rethrows that exception itself, so it reaches the
            // callers' handlers with its own type.
            await authorizationTask;

            if (authorizationTask.Status == TaskStatus.Faulted)
                throw authorizationTask.Exception.InnerException;

            // Whatever account the access service last reported becomes the context's AccountID,
            // reused by later BuildAppAccess calls, including renewals.
            if (authorization.LastAccess != null)
            {
                if (authorization.LastAccess.AccountId.HasValue)
                    AccountID = authorization.LastAccess.AccountId.Value;
            }

            return authorization;
        }


        int PickAccount(List<Account> accounts)
        {
            // The accounts service is called with Basic auth using the configured token, not the
            // user's bearer token.
            var accountsRepository = new AccountsRepository(new WebApiRequester(Symeza.DataAccess.Enums.eMediaType.Json, new AuthenticationHeaderValue("Basic", this.AuthorizationContextOptions.AccountsServiceBasicAuthToken)), this.AuthorizationContextOptions.AccountsServiceAddress);
            accounts = accountsRepository.FillAccountsNames(accounts);
            // Returning zero here makes Execute_Consume cancel the acquisition.
            if (accounts == null || accounts.Count == 0)
                return 0;

            int result = 0;
            // The dialog runs on its own thread because WPF windows need an STA thread; Join
            // blocks the caller until the dialog closes.
            var accountPickerThread = new Thread(() =>
                {
                    // Mostra tela de Escolha de Conta.
                    //
                    var accountPicker = new AccountPicker(new AccountPickerViewModel(accounts));
                    accountPicker.ShowDialog();

                    // The view model's AccountId after closing is the choice; a value of zero or
                    // less cancels in Execute_Consume.
                    result = ((AccountPickerViewModel)accountPicker.DataContext).AccountId;
                });

            accountPickerThread.SetApartmentState(ApartmentState.STA);
            accountPickerThread.Start();
            // Reading result after Join sees the value written by the picker thread.
            accountPickerThread.Join();

            return result;
        }

        /// <summary>
        /// Invokes the running or the closing event according to the action and its result.
        /// </summary>
        /// <param name="authorizationAction">Aurhotization action</param>
        /// <param name="success">The expected response of such action, i.e. In a Consume action the expected result is a boolean success, since the Release action it's a boolean error.</param>
        /// <param name="message">The authorization information message.</param>
        /// <param name="nestedAuthorizations">Nested authorizations related to the action.</param>
        void InvokeAuthorizationEvent(eAuthorizationAction authorizationAction, bool success, Information message = null, string[] nestedAuthorizations = null)
        {
            var authorizationEventArgs = new AuthorizationEventArgs(authorizationAction, success, message, nestedAuthorizations);

            bool invokeRunning;
            // Mapping: Consume or Renew with true raise running and with false raise closing;
            // Release with true raises closing and with false raises running.
            switch (authorizationAction)
            {
                case eAuthorizationAction.Consume:
                    invokeRunning = success;
                    break;
                case eAuthorizationAction.Renew:
                    invokeRunning = success;
                    break;
                case eAuthorizationAction.Release:
                    invokeRunning = !success;
                    break;
                default:
                    invokeRunning = success;
                    break;
            }

            // At most one event fires; when the chosen event has no handlers, nothing is raised.
            if (invokeRunning && AuthorizationContextRunningEvent != null)
            {
                // DynamicInvoke runs the handlers synchronously on the current thread, a timer
                // thread for renewals, and wraps a handler's exception in
                // TargetInvocationException.
                AuthorizationContextRunningEvent.DynamicInvoke(this, authorizationEventArgs);
            }
            else
            {
                if (!invokeRunning && AuthorizationContextClosingEvent != null)
                {
                    AuthorizationContextClosingEvent.DynamicInvoke(this, authorizationEventArgs);
                }
            }
        }

        #endregion Methods
    }
}
