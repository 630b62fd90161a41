/*
 * Json.NET targets for a license validation reply; JsonProperty maps camel-case keys such as
 * deactivate and pluginsResponse onto these properties, with plugin deactivation and the valid
 * plugin ids nested in a second object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelroLin.Infrastructure.DTOs
{
    public class LicenseValidationGetResponse
    {
        [JsonProperty("response")]
        public LicenseResponse Response { get; set; }

        [JsonProperty("deactivate")]
        public bool Deactivate { get; set; }
        
        [JsonProperty("pluginsResponse")]
        public LicensePluginGetResponse PluginGetResponse { get; set; }
    }

    public class LicensePluginGetResponse
    {
        [JsonProperty("deactivatePlugins")]
        public bool DeactivatePlugins { get; set; }

        [JsonProperty("validPluginsIds")]
        public IEnumerable<string> ValidPluginsIds { get; set; }
    }
}
