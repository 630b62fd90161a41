/*
 * Wrapper that sends many log entries under the JSON key "logs" in one body.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Zentato.Publisher.Model.Publications.DTOs
{
    public class PublicationLogsPostRequest
    {
        [JsonProperty("logs")]
        public List<PublicationLogPostRequest> Logs { get; set; }
    }
}
