/*
 * Response data for a list of servers: an optional ServerErrors value written by name, plus the
 * server entries; null members are left out of the JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SelroLin.Model.Exceptions.ValidationErrors;
using System.Collections.Generic;

namespace SelroLin.Model.Server.DTOs
{
    public class ServersGetResponse
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ServerErrors? ServerErrors { get; private set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ServerGetResponse> ServerGetResponse { get; private set; }

        /// <summary>
        /// The list defaults to null, so passing only an error gives a response that serializes to
        /// the error alone.
        /// </summary>
        public ServersGetResponse(ServerErrors? serverErrors, IEnumerable<ServerGetResponse> serverGetResponses = null)
        {
            this.ServerErrors = serverErrors;
            this.ServerGetResponse = serverGetResponses;
        }
    }
}
