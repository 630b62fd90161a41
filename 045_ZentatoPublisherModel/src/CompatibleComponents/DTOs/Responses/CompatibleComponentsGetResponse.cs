/*
 * Wraps either an error code or a sequence of CompatibleComponentGetResponse items; both default
 * to null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;
using System.Collections.Generic;

namespace Zentato.Publisher.Model.CompatibleComponents.DTOs.Responses
{
    public class CompatibleComponentsGetResponse
    {
        /// <summary>
        /// With Json.NET a null value drops the key entirely, and a set value is written as the
        /// enum member name rather than its number.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ComponentsErrors? ComponentErrors { get; private set; }

        /// <summary>
        /// Omitted from JSON when null; an empty sequence is still written as [].
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<CompatibleComponentGetResponse> CompatibleComponentGetResponse { get; private set; }

        public CompatibleComponentsGetResponse(
            ComponentsErrors? componentErrors = default,
            IEnumerable<CompatibleComponentGetResponse> compatibleComponentGetResponse = default
        )
        {
            this.ComponentErrors = componentErrors;
            this.CompatibleComponentGetResponse = compatibleComponentGetResponse;
        }
    }
}
