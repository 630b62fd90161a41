/*
 * Decides whether token-service hosts are reachable in two stages. First it does a DNS lookup of
 * the host; only if that resolves does it send an HTTP GET whose body must read exactly "ZentatoID
 * Online". The batch overload runs this for each base address inside one Task.
 * CheckNetworkAvailable does only the DNS stage, after asking the OS whether any network is up.
 * Exceptions from the lookup and from the request itself are reported as NotConnected rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Zentato.AuthorizationClient.Infrastructure
{
    internal static class Connectivity
    {
        #region Enums

        public enum eConnectionState
        {
            NotConnected = 0,
            Connected = 1
        }

        #endregion Enums


        #region Public Methods

        public static Task<Dictionary<String, eConnectionState>> Check(String[] stsBaseAddresses, String testConnectionRelativePath)
        {
            var result = new Dictionary<String, eConnectionState>();
            // The task is created but not started, so the caller must call Start or
            // RunSynchronously before awaiting it. A duplicate address makes Add throw and faults
            // the task.
            return new Task<Dictionary<String, eConnectionState>>(() =>
            {
                foreach (var uri in stsBaseAddresses.Select(a => new Uri(a)))
                {
                    // AbsoluteUri adds a trailing slash to a bare host, so the relative path is
                    // appended after that slash and should not begin with one.
                    var state = Connectivity.Check(uri.AbsoluteUri + testConnectionRelativePath, uri.Host);
                    result.Add(uri.AbsoluteUri, state);
                }
                return result;
            });
        }

        public static eConnectionState Check(String testConnectionAddress, String hostEntry)
        {
            var state = CheckServerHost(hostEntry);

            if (state == eConnectionState.Connected)
                state = CheckRequest(testConnectionAddress);

            return state;
        }

        public static eConnectionState CheckNetworkAvailable(String[] hostEntry)
        {
            // Select is deferred, so the strings are parsed only in the loop below, after the
            // network check; when no network is up they are never parsed. An empty array yields
            // Connected.
            var uris = hostEntry.Select(a => new Uri(a));

            if (!NetworkInterface.GetIsNetworkAvailable())
                return eConnectionState.NotConnected;

            foreach (var uri in uris)
                if (CheckServerHost(uri.Host) == eConnectionState.NotConnected)
                    return eConnectionState.NotConnected;

            return eConnectionState.Connected;
        }

        #endregion Public Methods

        #region Non Public Methods

        private static eConnectionState CheckServerHost(String hostEntry)
        {
            try
            {
                return Dns.GetHostEntry(hostEntry).AddressList.Length == 0 ? eConnectionState.NotConnected : eConnectionState.Connected;
            }
            catch
            {
                return eConnectionState.NotConnected;
            }
        }

        private static eConnectionState CheckRequest(String testConnectionUri)
        {
            // Create sits outside the try, so a malformed address throws to the caller instead of
            // yielding NotConnected.
            var request = (HttpWebRequest)WebRequest.Create(testConnectionUri);

            try
            {
                // Error statuses such as 404 or 500 throw WebException and land in the catch; the
                // status check below handles other non-200 successes.
                var resp = (HttpWebResponse)request.GetResponse();

                if (resp.StatusCode != HttpStatusCode.OK)
                    return eConnectionState.NotConnected;

                using (var sr = new StreamReader(resp.GetResponseStream()))
                    return sr.ReadToEnd().Equals("ZentatoID Online") ? eConnectionState.Connected : eConnectionState.NotConnected;
            }
            catch
            {
                return eConnectionState.NotConnected;
            }
        }

        #endregion Non Public Methods
    }
}
