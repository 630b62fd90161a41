/*
 * Response data for a server: an optional ServerErrors value plus id, name, URI, storage values,
 * primary flag and priority. Newtonsoft leaves any null property out of the JSON, so a response
 * built with only an error serializes to just that error. Properties are set only by the
 * constructor.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SelroLin.Model.Exceptions.ValidationErrors;

namespace SelroLin.Model.Server.DTOs
{
    public class ServerGetResponse
    {
        /// <summary>
        /// StringEnumConverter writes the error as its enum member name instead of its number.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ServerErrors? ServerErrors { get; private set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ServerId { get; private set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; private set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Uri { get; private set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string StorageFiles { get; private set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string StorageList { get; private set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsPrimary { get; private set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Priority { get; private set; }

        /// <summary>
        /// Takes priority before isPrimary, the reverse of the Server entity constructor, so check
        /// positional arguments against this order.
        /// </summary>
        public ServerGetResponse(ServerErrors? serverErrors,
                                 int? serverId,
                                 string name,
                                 string uri,
                                 string storageFiles,
                                 string storageList,
                                 int? priority,
                                 bool? isPrimary,
                                 int? priorityID
                                 )
        {
            this.ServerErrors = serverErrors;
            this.ServerId = serverId;
            this.Name = name;
            this.Uri = uri;
            this.StorageFiles = storageFiles;
            this.StorageList = storageList;
            this.IsPrimary = isPrimary;
            this.Priority = priority;
        }
    }
}
