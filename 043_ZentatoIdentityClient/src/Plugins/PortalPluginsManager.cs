/*
 * Fetches an account's plugin list over HTTP with a bearer token and turns the JSON array into
 * PortalPluginInfo objects. The licenses service base address comes from the licensesService app
 * setting, with a built-in default when the setting is missing. Any failure yields null instead of
 * an exception, whether it comes from the network, a non-success HTTP status or JSON parsing. An
 * empty body also yields null. RequestAvailablePlugins builds on RequestAllPlugins and passes that
 * null through.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Zentato.IdentityClient.Plugins
{
    public class PortalPluginsManager : IPortalPluginsManager
    {
        public async Task<IEnumerable<PortalPluginInfo>> RequestAllPlugins(string accountID, string accessToken,
            IEnumerable<string> permittedPluginsIDs = null)
        {
            // The account id is inserted into the path exactly as given.
            string pluginsUri = $"{ConfigurationManager.AppSettings["licensesService"] ?? "https://api.vendor.example/LicensesService"}/Accounts/{accountID}/Plugins";

            string plugins = string.Empty;
            WebResponse response = null;
            StreamReader sr = null;

            try
            {
                var request = WebRequest.Create(pluginsUri);
                request.Headers.Add("Authorization", $"Bearer {accessToken}");
                response = await request.GetResponseAsync();
                sr = new StreamReader(response.GetResponseStream());
                plugins = sr.ReadToEnd();

                if (string.IsNullOrEmpty(plugins))
                {
                    return null;
                }

                var pluginsInfo = JsonConvert.DeserializeObject<List<PortalPluginInfo>>(plugins);
                if (permittedPluginsIDs != null)
                {
                    // A plugin whose PluginID is not in the permitted list is dropped, so an empty
                    // permitted list removes every plugin.
                    pluginsInfo.RemoveAll(A => !permittedPluginsIDs.Contains(A.PluginID));
                }

                return pluginsInfo;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // Runs on every exit, including the early returns and the catch, so the reader and
                // the response are always released.
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }

                if (response != null)
                {
                    response.Close();
                }
            }
        }

        public async Task<IEnumerable<PortalPluginInfo>> RequestAvailablePlugins(string accountID, string accessToken,
            IEnumerable<string> permittedPluginsIDs = null)
        {
            var allPlugins =
                await RequestAllPlugins(accountID, accessToken, permittedPluginsIDs);
            // Keeps only plugins with a non-empty FreeSerialNumber. The filter is deferred until
            // the caller enumerates the result.
            return allPlugins?.Where(P => !string.IsNullOrEmpty(P.FreeSerialNumber));
        }
    }
}
