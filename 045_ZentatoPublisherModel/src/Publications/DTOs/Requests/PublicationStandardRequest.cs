/*
 * Request that nests a whole Publication together with a serial number and component id. The
 * JsonProperty attributes give these three properties the JSON names serialNumber, componentId and
 * publication.
 */
using Newtonsoft.Json;
using Zentato.Publisher.Model.Publications.Entities;

namespace Zentato.Publisher.Model.Publications.DTOs.Requests
{
    public class PublicationStandardRequest
    {
        [JsonProperty("serialNumber")]
        public string SerialNumber { get; set; }

        [JsonProperty("componentId")]
        public int ComponentId { get; set; }

        [JsonProperty("publication")]
        public Publication Publication { get; set; }

        public PublicationStandardRequest(string serialNumber, int componentId, Publication publication)
        {
            SerialNumber = serialNumber;
            ComponentId = componentId;
            Publication = publication;
        }
    }
}
