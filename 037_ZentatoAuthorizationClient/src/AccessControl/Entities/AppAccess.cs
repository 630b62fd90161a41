/*
 * Models an application access in two forms that share one build step. Build records the machine
 * name and one IPv4 or IPv6 address, resets the nested authorization list, then calls the subclass
 * hook. OfflineAccess only restores the account from the local cache. OnlineAccess also packs the
 * machine and license fields into an Access record and fetches the user's claims from the claims
 * endpoint under a timeout. Callers must set LocalCache and ZentatoLibrary before Build, and the
 * claims repository and endpoint before an online TryGetUserInfo.
 */
using Zentato.AuthorizationClient.DomainEntities;
using Zentato.Entities.Identity;
using Zentato.Identity.Security.Claims;
using Symeza.DataAccess.Exceptions;
using Symeza.DataAccess.Interfaces;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Entities.Identity.DTOs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Zentato.AuthorizationClient.AccessControl.Entities
{
    public abstract class AppAccess
    {
        private string _computerName;
        private string _computerIP;
        protected List<string> _nestedAuthorizations;

        protected abstract void Execute_Build();

        protected abstract eAccessStatus Execute_GetUserInfo(out List<ZentatoClaim> claims);

        public string ComputerName { get { return _computerName; } }

        public string ComputerIP { get { return _computerIP; } }

        /// <summary>
        /// List of nested libraries authorizations
        /// </summary>
        public List<string> NestedAuthorizations { get { return _nestedAuthorizations; } }

        public string ApplicationType { get; set; }
        public int? AuthenticationAccount { get; set; }

        public string ZentatoLibrary { get; set; }

        public string MainApplicationLibrary { get; set; }

        public string ZentatoSerialNumber { get; set; }

        public string ClaimsResourceEndpoint { get; set; }

        public IResourcesRepository<ZentatoClaim> AppClaimsRepository { get; set; }

        public virtual LocalCache LocalCache { get; set; }

        public string TokenId { get; set; }

        public AppAccess() { }

        public void Build()
        {
            _computerName = Environment.MachineName;

            // OrderBy on the enum value puts IPv4 (InterNetwork, 2) before IPv6 (InterNetworkV6,
            // 23), so an IPv4 address wins when the host has both.
            var localIPs = System.Net.Dns.GetHostAddresses(_computerName).Where(i =>
                    i.AddressFamily == AddressFamily.InterNetwork || i.AddressFamily == AddressFamily.InterNetworkV6
                ).OrderBy(i => ((int)i.AddressFamily));

            // First throws InvalidOperationException when the host resolves to no IPv4 or IPv6
            // address, so Build fails before the subclass hook runs.
            _computerIP = localIPs.First().ToString();

            _nestedAuthorizations = new List<string>();

            Execute_Build();
        }

        public eAccessStatus TryGetUserInfo(out List<ZentatoClaim> claims)
        {
            return Execute_GetUserInfo(out claims);
        }
    }


    public class OfflineAccess : AppAccess
    {
        public OfflineAccess()
        {
        }

        protected override void Execute_Build()
        {
            // Recover the local Access data (account info)
            var data = LocalCache.GetDataItem(ZentatoLibrary);
            // With no cache entry, AuthenticationAccount keeps what the builder set, which the
            // offline builder makes null.
            if (data != null)
            {
                AuthenticationAccount = data.AccountId;
            }
        }

        protected override eAccessStatus Execute_GetUserInfo(out List<ZentatoClaim> claims)
        {
            // Offline access cannot fetch claims, so TryGetUserInfo on it always throws.
            throw new InvalidOperationException();
        }
    }

    public class OnlineAccess : AppAccess
    {
        private Access _access;

        /// <summary>
        /// The access that Build assembled, which the authorization keeps as its LastAccess.
        /// </summary>
        public Access Access { get { return _access; } }

        public OnlineAccess() { }

        protected override void Execute_Build()
        {
            var data = LocalCache.GetDataItem(ZentatoLibrary);

            if (data != null)
            {
                // The cached account overrides the one from the authentication only when the
                // cached library name matches, ignoring case.
                if (data.Library.Equals(ZentatoLibrary, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Checa o ZentatoLibrary - TZentatoLibrary = cadeia de biblotecas utilizadas
                    AuthenticationAccount = data.AccountId;
                }
            }

            _access = new Access
            {
                AccountId = AuthenticationAccount,
                ComputerIP = ComputerIP,
                ComputerName = ComputerName,
                Library = ZentatoLibrary,
                SerialNumber = ZentatoSerialNumber
            };
        }

        protected override eAccessStatus Execute_GetUserInfo(out List<ZentatoClaim> claims)
        {
            IEnumerable<ZentatoClaim> tmp_claims = null;

            try
            {
                // Runs the repository call on the thread pool so the wait below can bound it.
                // After Defaults.TimeOutSeconds (50 seconds) a TimeoutException is thrown and the
                // task is left running.
                var task = System.Threading.Tasks.Task.Run(() => AppClaimsRepository.GetMany(ClaimsResourceEndpoint));

                if (((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(Infrastructure.Defaults.TimeOutSeconds)))
                {
                    // GetAwaiter().GetResult() rethrows the repository's exception unwrapped
                    // rather than as an AggregateException, which lets the WebApiResponseException
                    // handler below match it.
                    tmp_claims = task.GetAwaiter().GetResult();
                }
                else
                {
                    throw new TimeoutException();
                }
            }
            catch (WebApiResponseException ex)
            {
                // A 404 from the claims service is read as "no claims", which ends in Denied
                // instead of an exception; any other status is rethrown.
                if (ex.StatusCode == HttpStatusCode.NotFound)
                {
                    tmp_claims = null;
                }
                else
                {
                    throw ex;
                }

            }
            catch (Exception ex) { throw ex; }

            // A non-null list, even an empty one, gives Consumed; only null gives Denied.
            claims = tmp_claims != null ? tmp_claims.ToList() : null;

            if (claims != null)
            {
                return eAccessStatus.Consumed;
            }
            else
            {
                return eAccessStatus.Denied;
            }
        }
    }
}
