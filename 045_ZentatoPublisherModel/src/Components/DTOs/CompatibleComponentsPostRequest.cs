/*
 * Request body that pairs a serial number and a component id with a set of compatibility entries,
 * using camel-case JSON keys through Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;
using Zentato.Publisher.Model.Publications.Entities;

namespace Zentato.Publisher.Model.Components.DTOs
{
    public class CompatibleComponentsPostRequest
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("componentId")]
        public int ComponentId { get; set; }

        /// <summary>
        /// The JSON key is "items" and not the property name, so payloads must use that key for
        /// this member.
        /// </summary>
        [JsonProperty("items")]
        public PublicationsComponentsCompatibilities PublicationsComponentsCompatibilities { get; set; }

        public CompatibleComponentsPostRequest(
            string serialNumber,
            int componentId, 
            PublicationsComponentsCompatibilities publicationsComponentsCompatibilities)
        {
            SerialNumber = serialNumber;
            ComponentId = componentId;
            PublicationsComponentsCompatibilities = publicationsComponentsCompatibilities;
        }
    }
}
