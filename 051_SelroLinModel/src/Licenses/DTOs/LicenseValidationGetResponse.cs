/*
 * JSON shape of a licence validation result: a LicenseResponse, a deactivate flag, and the plugin
 * response under the key pluginsResponse. LicenseValidation holds the same three values.
 */
using Newtonsoft.Json;
using SelroLin.Model.Licenses.Enums;

namespace SelroLin.Model.Licenses.DTOs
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
}
