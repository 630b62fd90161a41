/*
 * Outcome of a publication delete. With Newtonsoft.Json, PublicationErrors is written as the enum
 * member name rather than its number. Either property is left out of the JSON entirely when null,
 * so an error-only response has no Deleted key.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.Publications.DTOs.Responses
{
    public class PublicationDeleteResponse
    {
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public PublicationErrors? PublicationErrors { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Deleted { get; private set; }

        public PublicationDeleteResponse(PublicationErrors? publicationErrors = null, bool? deleted = null)
        {
            this.PublicationErrors = publicationErrors;
            this.Deleted = deleted;
        }
    }
}
