/*
 * Result of creating a compatibility record: either an error code or the stored record's ids,
 * version and type. Every property is left out of JSON when null, so an error response serializes
 * to just its ComponentErrors key, and a success response leaves that key out.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.CompatibleComponents.DTOs.Responses
{
    public class CompatibleComponentsPostResponse
    {
        /// <summary>
        /// Written as the enum member name through StringEnumConverter.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ComponentsErrors? ComponentErrors { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? CompatibilityId { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? PublicationId { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? CompatibleComponentId { get; private set; }

        /// <summary>
        /// The version key here is CompatibleComponentVersion, while CompatibleComponentGetResponse
        /// names the same value CompatibilityVersion; clients that read both responses must handle
        /// each name.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CompatibleComponentVersion { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? CompatibleComponentTypeId { get; private set; }

        /// <summary>
        /// All parameters are optional, so a call with only componentErrors gives an error-only
        /// response.
        /// </summary>
        public CompatibleComponentsPostResponse(
            ComponentsErrors? componentErrors = default,
            int? compatibilityId = default,
            int? publicationId = default,
            int? compatibleComponentId = default,
            string compatibleComponentVersion = default,
            int? compatibleComponentTypeId = default
        )
        {
            ComponentErrors = componentErrors;
            CompatibilityId = compatibilityId;
            PublicationId = publicationId;
            CompatibleComponentId = compatibleComponentId;
            CompatibleComponentVersion = compatibleComponentVersion;
            CompatibleComponentTypeId = compatibleComponentTypeId;
        }
    }
}
