/*
 * Drives a user session through an AuthorizationContext and publishes the outcome as an
 * IIdentityStatus snapshot. Initialize, also run by the constructors, only stores the two configs.
 * The first SignIn builds the context from them and subscribes to its running and closing events;
 * later calls reuse that context. SignIn and SignOut start the operation, then poll every 500 ms
 * until an event handler has rebuilt IdentityStatus, raised the matching event and set the shared
 * _loginReturned flag. Plugin activation and deactivation go through the same context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zentato.AuthorizationClient;
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.AuthorizationClient.Events;
using Zentato.Identity.Security.Claims;
using Zentato.IdentityClient.Plugins;

namespace Zentato.IdentityClient
{
    public class ZentatoIdentityControl : IIdentityControl
    {
        private IConnectionConfig _connectionConfig;

        private IProductConfig _productConfig;

        /// <summary>
        /// Created by the first SignIn and kept for later calls. While it is null, SignOut does
        /// nothing.
        /// </summary>
        private AuthorizationContext _authContext;

        /// <summary>
        /// Set false just before each sign-in or sign-out request and set true by either event
        /// handler once the status is rebuilt. SignIn and SignOut loop until it is true.
        /// </summary>
        private bool _loginReturned;

        /// <summary>
        /// Leaves both configs null, so Initialize must be called before SignIn or SignIn throws
        /// ArgumentNullException.
        /// </summary>
        public ZentatoIdentityControl()
            : this(null, null)
        {
        }

        /// <summary>
        /// Starts as an empty snapshot (LoggedIn false, AccountID 0) until the first login event
        /// replaces it.
        /// </summary>
        public IIdentityStatus IdentityStatus { get; private set; } = new IdentityStatus();

        public IPortalPluginsManager PluginsManager { get; private set; } = new PortalPluginsManager();

        public ZentatoIdentityControl(IConnectionConfig connectionConfig, IProductConfig productConfig)
        {
            Initialize(connectionConfig, productConfig);
        }

        /// <summary>
        /// Only stores the configs. Changing them after the first SignIn has no effect, because the
        /// context is built once.
        /// </summary>
        public void Initialize(IConnectionConfig connectionConfig, IProductConfig productConfig)
        {
            _connectionConfig = connectionConfig;
            _productConfig = productConfig;
        }

        public async Task SignIn()
        {
            if (_connectionConfig == null)
            {
                throw new ArgumentNullException("ConnectionConfig");
            }

            if (_productConfig == null)
            {
                throw new ArgumentNullException("ProductConfig");
            }

            // Built once from the connection config plus the cache file path. The culture and main
            // library are sent as the extra parameters uic and mainLibrary.
            if (_authContext == null)
            {
                string authProvider = _connectionConfig.AuthProvider;
                string tenant = _connectionConfig.Tenant;
                string accountsServiceCredentials = _connectionConfig.AccountsServiceCredentials;
                var authContextOptions = new AuthorizationContextOptions(authProvider, tenant,
                    _connectionConfig.AccountsServiceAddress, accountsServiceCredentials,
                    _connectionConfig.AccessesServiceAddress,
                    _connectionConfig.IdentityProviderAddress, _productConfig.CacheFilePath);

                var additionalParams = new List<Tuple<string, string>>()
                {
                    Tuple.Create<string, string>("uic", this._productConfig.Culture),
                    Tuple.Create<string, string>("mainLibrary", this._productConfig.Library)
                };

                _authContext = new AuthorizationContext(authContextOptions, _productConfig.ClientID,
                    _productConfig.ApplicationType, additionalParams);
                // Subscribing only inside this one-time block keeps repeated SignIn calls from
                // attaching the handlers twice.
                _authContext.AuthorizationContextClosingEvent += _authContext_AuthorizationContextClosingEvent;
                _authContext.AuthorizationContextRunningEvent += _authContext_AuthorizationContextRunningEvent;
            }

            // The flag is reset before the request so that a value left true by an earlier event
            // cannot end the wait at once. The wait ends only when one of the two handlers sets
            // the flag; there is no timeout.
            _loginReturned = false;
            await _authContext.AcquireMainAccess(false);
            while (!_loginReturned)
            {
                await Task.Delay(500);
            }
        }

        /// <summary>
        /// Login path: rebuild the status, notify subscribers, then release the waiting caller.
        /// Setting the flag last means SignIn returns only after IdentityStatus has been updated.
        /// </summary>
        private async void _authContext_AuthorizationContextRunningEvent(object sender,
            AuthorizationEventArgs e)
        {
            await ProcessLoginEvent(e);

            OnLogin();

            _loginReturned = true;
        }


        /// <summary>
        /// Same sequence as the running handler but raises OnUserLoggedOut. Either event releases
        /// whichever of SignIn or SignOut is waiting.
        /// </summary>
        private async void _authContext_AuthorizationContextClosingEvent(object sender,
            AuthorizationEventArgs e)
        {
            await ProcessLoginEvent(e);

            OnLogout();

            _loginReturned = true;
        }

        /// <summary>
        /// Returns immediately if SignIn never created the context; otherwise it waits the same way
        /// SignIn does. The logout flag is passed on to ReleaseMainAccess.
        /// </summary>
        public async Task SignOut(bool logout = false)
        {
            if (_authContext == null)
            {
                return;
            }

            _loginReturned = false;
            await _authContext?.ReleaseMainAccess(logout);
            while (!_loginReturned)
            {
                await Task.Delay(500);
            }
        }

        public async Task<IPluginActivationStatus> ActivatePlugin(string pluginLibrary)
        {
            return await PluginOperation(pluginLibrary, _authContext.AcquireAccess);
        }

        public async Task<IPluginActivationStatus> DeactivatePlugin(string pluginLibrary)
        {
            return await PluginOperation(pluginLibrary, _authContext.ReleaseAccess);
        }

        /// <summary>
        /// Shared body of activate and deactivate. It calls the given context operation with the
        /// library name and copies Authorized and MessageCode into a new status object.
        /// </summary>
        private async Task<IPluginActivationStatus> PluginOperation(string pluginLibrary,
            Func<string, Task<AuthorizationResult>> operation)
        {
            if (_authContext == null)
            {
                throw new Exception("Not logged in");
            }

            var operationResult = await operation(pluginLibrary);
            return new PluginActivationStatus()
            {
                Authorized = operationResult.Authorized,
                MessageCode = operationResult.MessageCode
            };
        }

        public event EventHandler OnUserLoggedOut;

        public event EventHandler OnUserLoggedIn;

        private void OnLogout()
        {
            this.OnUserLoggedOut?.Invoke(this, EventArgs.Empty);
        }

        private void OnLogin()
        {
            this.OnUserLoggedIn?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Null event arguments are treated as a failed login with empty codes and no active
        /// plugins.
        /// </summary>
        private async Task ProcessLoginEvent(AuthorizationEventArgs args)
        {
            if (args != null)
            {
                await ProcessLoginEvent(args.AuthorizationAction, args.Success, args.MessageCode ?? "",
                    args.MessageDetail ?? "",
                    args.NestedAuthorizations);
            }
            else
            {
                await ProcessLoginEvent("", false, "", "", null);
            }
        }

        private async Task ProcessLoginEvent(string authAction, bool success, string messageCode, string messageDetail,
            string[] nestedAuthorizations)
        {
            // A new snapshot is built here and swapped in at the end, so readers keep seeing the
            // old status until processing, including the user-info request, has finished.
            // AccountID is -1 without a context. Offline is true when the code ends with
            // NetworkUnavailable or ServiceUnavailable. RemainingDays truncates toward zero: a
            // cache expiring in 2.7 days gives 2, one that expired 0.5 days ago gives 0, and no
            // context gives 0.
            var status = new IdentityStatus()
            {
                LoggedIn = success,
                LoginCode = messageCode,
                LoginMessageDetail = messageDetail,
                AccountID = _authContext?.AccountID ?? -1,
                CurrentUser = _authContext?.UserName,
                CurrentUserEmail = _authContext?.UserEmail,
                Offline = (messageCode?.EndsWith("NetworkUnavailable") ?? false) ||
                          (messageCode?.EndsWith("ServiceUnavailable") ?? false),
                RemainingDays = (int) (_authContext?.CacheExpirationDate ?? DateTime.UtcNow).Subtract(DateTime.UtcNow)
                    .TotalDays,
                ActivePluginLibraries = nestedAuthorizations ?? new string[] {},
                AccessToken = _authContext?.AccessToken
            };

            //only get current user info when singning in
            if (success && !string.Equals(authAction, "Release", StringComparison.InvariantCultureIgnoreCase))
            {
                await GetUserInfo(status);
            }

            this.IdentityStatus = status;
        }

        /// <summary>
        /// Fills account ids, user id, the internal flag, the default account and the user name
        /// from the claims returned by the context. Any exception is swallowed, including a claim
        /// value that fails to convert. Fields set before the exception keep their new values, and
        /// the rest keep the values from the snapshot initializer.
        /// </summary>
        private async Task GetUserInfo(IdentityStatus status)
        {
            try
            {
                List<ZentatoClaim> userInfo = await _authContext.GetUserInfo(true);
                // Every account-id claim is converted to int and duplicates are removed; for
                // example, values 7, 7, 12 give [7, 12].
                status.AccountIDs = userInfo
                    .Where(c => c.Type.Equals("http://promobid.zentato.com/identity/security/claims/accountid",
                        StringComparison.InvariantCultureIgnoreCase))
                    .Select(c => Convert.ToInt32(c.Value)).Distinct().ToList();
                status.UserID = userInfo
                    .FirstOrDefault(c =>
                        c.Type.Equals("http://promobid.zentato.com/identity/security/claims/userid",
                            StringComparison.InvariantCultureIgnoreCase))
                    ?.Value;
                ZentatoClaim claimInternal = userInfo
                    .FirstOrDefault(c =>
                        c.Type.Equals("http://promobid.zentato.com/identity/security/claims/promobinternaluser",
                            StringComparison.InvariantCultureIgnoreCase));
                // Without the claim, IsInternalUser stays false. When present, the value must
                // parse as a boolean such as True or false.
                if (claimInternal != null)
                {
                    status.IsInternalUser = Convert.ToBoolean(claimInternal.Value);
                }

                ZentatoClaim claimDefaultAccount = userInfo
                    .FirstOrDefault(c =>
                        c.Type.Equals("http://promobid.zentato.com/identity/security/claims/defaultaccountid",
                            StringComparison.InvariantCultureIgnoreCase));
                if (claimDefaultAccount != null)
                {
                    status.DefaultAccountID = Convert.ToInt32(claimDefaultAccount.Value);
                }

                // Overwrites the user name taken from the context. If the username claim is
                // missing, CurrentUser becomes null.
                status.CurrentUser = userInfo
                    .FirstOrDefault(c =>
                        c.Type.Equals("http://promobid.zentato.com/identity/security/claims/username",
                            StringComparison.InvariantCultureIgnoreCase))
                    ?.Value;
            }
            catch (Exception)
            {
            }
        }
    }
}
