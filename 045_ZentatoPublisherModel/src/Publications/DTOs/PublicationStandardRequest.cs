/*
 * Request that wraps a full Publication entity with the serial number and component id it applies
 * to, under camel-case JSON keys.
 */
using Newtonsoft.Json;
using Zentato.Publisher.Model.Publications.Entities;

namespace Zentato.Publisher.Model.Publications.DTOs
{
    public class PublicationStandardRequest
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("componentId")]
        public int ComponentId { get; set; }

        /// <summary>
        /// The whole Publication object is nested under "publication", so its own members set the
        /// shape of the inner JSON.
        /// </summary>
        [JsonProperty("publication")]
        public Publication Publication { get; set; }

        public PublicationStandardRequest(
            string serialNumber, 
            int componentId, 
            Publication publication)
        {
            SerialNumber = serialNumber;
            ComponentId = componentId;
            Publication = publication;
        }
    }
}
