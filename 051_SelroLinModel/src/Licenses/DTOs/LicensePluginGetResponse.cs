/*
 * Carries a deactivatePlugins flag and a list of valid plugin IDs under fixed JSON keys, nested in
 * licence validation results.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SelroLin.Model.Licenses.DTOs
{
    public class LicensePluginGetResponse
    {
        [JsonProperty("deactivatePlugins")]
        public bool DeactivatePlugins { get; set; }

        [JsonProperty("validPluginsIds")]
        public IEnumerable<string> ValidPluginsIds { get; set; }
    }
}
