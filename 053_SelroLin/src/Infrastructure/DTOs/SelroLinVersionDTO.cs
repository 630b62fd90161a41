/*
 * Json.NET target that maps the JSON keys version and url onto UpdateVersion and Url.
 */
using Newtonsoft.Json;

namespace SelroLin.Infrastructure.DTOs
{
    public class SelroLinVersionDTO
    {
        [JsonProperty("version")]
        public string UpdateVersion { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
