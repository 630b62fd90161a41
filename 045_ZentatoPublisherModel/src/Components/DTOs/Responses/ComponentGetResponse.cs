/*
 * One component returned by a lookup, or an error in its place. Nullable fields and null-ignoring
 * JSON attributes let one type carry either shape: an error serializes only ComponentErrors, and a
 * found component serializes only its names and ids.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.Components.DTOs.Responses
{
    public class ComponentGetResponse
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public ComponentsErrors? ComponentErrors { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FriendlyName { get; private set; }

        /// <summary>
        /// Component's constructor that takes this response casts this value and ComponentTypeId to
        /// int, so both must be non-null there; otherwise it throws InvalidOperationException.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ComponentId { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ComponentTypeId { get; private set; }

        public ComponentGetResponse(
            ComponentsErrors? componentErrors = default,
            string name = default,
            string friendlyName = default,
            int? componentId = default,
            int? componentTypeId = default
        )
        {
            this.ComponentErrors = componentErrors;
            this.Name = name;
            this.FriendlyName = friendlyName;
            this.ComponentId = componentId;
            this.ComponentTypeId = componentTypeId;
        }
    }
}
