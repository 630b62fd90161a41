/*
 * Chooses a reachable URL for each backend service and caches publication server lists.
 * GetInstance creates one lazily built instance, and its constructor registers the candidate URLs
 * per service in ListServices. SetServicesConnectionUp installs the configured proxy as the
 * process default and fills Services with the first acceptable URL per service, or null. It also
 * logs one entry per service and reports whether all of them succeeded. GetPublicationServers
 * serves server lists from the _servers dictionary and asks the data provider on a miss.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Collections.Generic;
using SelroLin.Components;
using SelroLin.Models;
using SelroLin.Infrastructure.App;
using SelroLin.Models.Enums;
using SelroLin.Components.Enums;
using Zentato.Entities;
using Zentato.Net.Proxy;
using SelroLin.ExceptionHandler;
using System.Net.NetworkInformation;

namespace SelroLin.Infrastructure.Managers
{
    public class ConnectionUpManager
    {
        #region Constantes

        private const string WEBAPIUSER = "<API_USER>";
        private const string WEBAPIPSWD = "<API_PASSWORD>";

        #endregion


        #region Properties

        /// <summary>
        /// Candidate URLs per service, tried in list order; Services holds the outcome and is null
        /// until SetServicesConnectionUp runs.
        /// </summary>
        public Dictionary<eConnectionService, List<ServiceURL>> ListServices;
        public Dictionary<eConnectionService, string> Services;
        
        /// <summary>
        /// Server lists keyed by publication id; kept as long as the singleton and not cleared by
        /// this class.
        /// </summary>
        Dictionary<int, List<Server>> _servers;

        private HttpClientHandler _handler
        {
            get
            {
                string user = ConnectionUpManager.WEBAPIUSER;
                string password = ConnectionUpManager.WEBAPIPSWD;

                NetworkCredential networkCredential = null;
                if (!string.IsNullOrEmpty(user) || !string.IsNullOrEmpty(password))
                {
                    networkCredential = new NetworkCredential(user, password);
                }

                ProxyConfig proxyConfig = ProxyConfig.Load();

                var httpHandler = new HttpClientHandler()
                {
                    Credentials = networkCredential,
                    Proxy = proxyConfig.WebProxy,
                    UseProxy = proxyConfig.UseProxy
                };

                return httpHandler;
            } 
        }

        #endregion

        private static ConnectionUpManager _instance;

        public static ConnectionUpManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new ConnectionUpManager();
            }
            return _instance;
        }


        #region Constructor

        /// <summary>
        /// Field initializers run before the constructor body, so these lists exist when it adds
        /// them to ListServices; the publications URI falls back to a built-in default when AppInfo
        /// gives null.
        /// </summary>
        List<ServiceURL> _productsService = new List<ServiceURL>() { new ServiceURL(AppInfo.ProductsServiceUri, false) };
        List<ServiceURL> _publicationsService = new List<ServiceURL>() { new ServiceURL(AppInfo.PublicationsServiceUri ?? "https://api.publications.example/PublicationsService", true) };

        private ConnectionUpManager()
        {
            ListServices = new Dictionary<eConnectionService, List<ServiceURL>>();

            ListServices.Add(eConnectionService.ProductsService, _productsService);
            ListServices.Add(eConnectionService.PublicationsService, _publicationsService);

            _servers = new Dictionary<int, List<Server>>();
        }

        #endregion


        #region SetService

        /// <summary>
        /// Services is replaced on each call, so a rerun tests the URLs again instead of reusing
        /// earlier picks. The method returns false if any service ended with an exception, yet
        /// Services still has an entry, possibly null, for every service.
        /// </summary>
        public bool SetServicesConnectionUp()
        {
            this.SetWebProxy();
            Services = new Dictionary<eConnectionService, string>();
            Dictionary<eConnectionService, Exception> connectionsEx = new Dictionary<eConnectionService, Exception>();

            Exception ex = null;
            foreach (var service in ListServices)
            {
                Services.Add(service.Key, GetServiceConnection(service.Value, out ex));
                connectionsEx.Add(service.Key, ex);

            }
            bool isValid = true;
            foreach (var connectionEx in connectionsEx)
            {
                if (connectionEx.Value != null)
                    isValid = false;

                // One log entry per service: success with OK, or failure with the exception's
                // message.
                UpdateLogLocal.GetInstance().Register(eUpdateActions.Connecting, connectionEx.Key.ToString(), connectionEx.Value == null, connectionEx.Value == null ? "OK" : ExceptionService.GetMessageToZentato(connectionEx.Value));
            }

            return isValid;
        }

        /// <summary>
        /// A cache hit returns the stored list; a miss asks the data provider and stores whatever
        /// comes back. A null from the provider is stored too, but GetServers reports a stored null
        /// as a miss, so that id is fetched again next time.
        /// </summary>
        public List<Server> GetPublicationServers(int publicationId)
        {
            var result = this.GetServers(publicationId);
            if (result != null)
            {
                return result;
            }

            result = DataProvider.GetInstance().GetPublicationServers(publicationId);
            AddServers(publicationId, result);

            return result;
        }

        #endregion

        #region Métodos privados
        
        /// <summary>
        /// WebRequest.DefaultWebProxy is replaced only when the configuration supplies a proxy;
        /// otherwise the previous default stays in place.
        /// </summary>
        private void SetWebProxy()
        {
            WebProxy proxy = AppInfo.GetInstance().UpdateConfig.ProxyConfig.WebProxy;

            if (proxy != null)
                WebRequest.DefaultWebProxy = proxy;
        }

        /// <summary>
        /// Returns the first URL whose test is skipped or passes. connectionEx keeps the last
        /// failure across iterations, so an untested URL after a failed check is also passed over.
        /// When nothing qualifies the result is null, with the last failure in connectionEx.
        /// </summary>
        private string GetServiceConnection(List<ServiceURL> urls, out Exception connectionEx)
        {
            connectionEx = null;
            foreach (var url in urls)
            {
                if (url.TestConnection)
                {
                    connectionEx = this.CheckConnection(url.URL);
                }    

                if (connectionEx == null)
                {
                    return url.URL;
                }
            }

            return null;
        }

        private Exception CheckConnection(string url)
        {
            HttpWebResponse res = null;
            try
            {
                res = WebRequest.Create(url).GetResponse() as HttpWebResponse;
                // Only status 200 counts as success; another success code returns a WebException
                // without inner exception, while error statuses make GetResponse throw and are
                // wrapped by the catch below.
                if (res.StatusCode == HttpStatusCode.OK)
                    return null;
                else
                    return new WebException("Unable to connet to: " + url);
            }
            catch (Exception ex)
            {
                return new WebException("Unable to connet to: " + url, ex);
            }
            finally
            {
                // The response is closed on every path so its connection is released.
                if (res != null)
                    res.Close();
            }
        }

        private PingReply SetPingHost(string host)
        {
            host = host.Replace("http://", "");
            PingOptions pingOptions = new PingOptions(128, true);
            Ping pingSender = new Ping();
            byte[] data = new byte[32];

            int tries = 0;

            PingReply reply;
            do
            {
                tries++;
                reply = pingSender.Send(host, 15000, data, pingOptions);
            } while (reply.Status != IPStatus.Success && tries < 5);
            
            return reply;
        }

        /// <summary>
        /// Returns null both for an unknown key and for a stored null.
        /// </summary>
        private List<Server> GetServers(int key)
        {
            if (_servers.ContainsKey(key))
            {
                return _servers[key];
            } 

            return null;
        }

        private void AddServers(int key, List<Server> value)
        {
            try
            {
                // Dictionary.Add throws on a duplicate key; the catch then removes and re-adds it,
                // so the call acts as an overwrite.
                _servers.Add(key, value);
            }
            catch
            {
                _servers.Remove(key);
                _servers.Add(key, value);
            }
        }


        #endregion
    }
}
