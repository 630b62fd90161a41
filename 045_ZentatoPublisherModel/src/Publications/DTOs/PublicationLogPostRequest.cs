/*
 * One publication log entry, serialized with camel-case JSON keys.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Commom.Enums;

namespace Zentato.Publisher.Model.Publications.DTOs
{
    public class PublicationLogPostRequest
    {
        [JsonProperty("publicationId")]
        public int PublicationId { get; set; }

        /// <summary>
        /// StringEnumConverter writes the ePublicationLogTypes value as its member name text
        /// instead of its integer value.
        /// </summary>
        [JsonProperty("type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ePublicationLogTypes Type { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// If left unset, this serializes as default(DateTime).
        /// </summary>
        [JsonProperty("creationDate")]
        public DateTime CreationDate { get; set; }
    }
}
