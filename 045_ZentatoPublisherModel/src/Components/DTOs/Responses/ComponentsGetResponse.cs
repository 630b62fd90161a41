/*
 * Collection response for a component search: it holds either an error or a sequence of
 * ComponentGetResponse items, and null members are dropped from JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;
using System.Collections.Generic;

namespace Zentato.Publisher.Model.Components.DTOs.Responses
{
    public class ComponentsGetResponse
    {
        /// <summary>
        /// Serialized as the enum name when set and omitted when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ComponentsErrors? ComponentErrors { get; private set; }

        /// <summary>
        /// Left null, not empty, when only an error is given.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<ComponentGetResponse> ComponentGetResponse { get; private set; }

        public ComponentsGetResponse(
            ComponentsErrors? componentErrors = default,
            IEnumerable<ComponentGetResponse> componentGetResponse = default
        )
        {
            this.ComponentErrors = componentErrors;
            this.ComponentGetResponse = componentGetResponse;
        }
    }
}
