/*
 * Request body sent under camelCase JSON keys that carries a serial number, a component id and one
 * PublicationsComponentsCompatibilities object. It is a separate type from the
 * CompatibleComponentsPostRequest in the CompatibleComponents namespace, which sends flattened
 * fields.
 */
using Newtonsoft.Json;
using Zentato.Publisher.Model.Publications.Entities;

namespace Zentato.Publisher.Model.Components.DTOs.Requests
{
    public class CompatibleComponentsPostRequest
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("componentId")]
        public int ComponentId { get; set; }

        /// <summary>
        /// Serialized under the key items, although it holds a single object rather than an array.
        /// </summary>
        [JsonProperty("items")]
        public PublicationsComponentsCompatibilities PublicationsComponentsCompatibilities { get; set; }

        public CompatibleComponentsPostRequest(
            string serialNumber,
            int componentId,
            PublicationsComponentsCompatibilities publicationsComponentsCompatibilities
        )
        {
            SerialNumber = serialNumber;
            ComponentId = componentId;
            PublicationsComponentsCompatibilities = publicationsComponentsCompatibilities;
        }
    }
}
