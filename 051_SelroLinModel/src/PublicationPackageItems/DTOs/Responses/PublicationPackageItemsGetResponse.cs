/*
 * Wraps a set of package item responses with an optional error. Both properties are omitted from
 * JSON when null, and the error is written by its enum name.
 */
using Newtonsoft.Json;
using SelroLin.Model.Exceptions.ValidationErrors;
using System.Collections.Generic;

namespace SelroLin.Model.PublicationPackageItems.DTOs.Responses
{
    public class PublicationPackageItemsGetResponse
    {
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public PublicationPackageItemsErrors? PublicationPackageItemsErrors { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PublicationPackageItemGetResponse> PublicationPackageItemGetResponse { private set; get; }

        /// <summary>
        /// The list parameter defaults to null, so passing only an error gives JSON that holds just
        /// the error key. If the error is also null, the object serializes as an empty JSON object.
        /// </summary>
        public PublicationPackageItemsGetResponse(PublicationPackageItemsErrors? publicationPackageItemErrors, IEnumerable<PublicationPackageItemGetResponse> publicationPackageItemGetResponse = null)
        {
            PublicationPackageItemsErrors = publicationPackageItemErrors;
            this.PublicationPackageItemGetResponse = publicationPackageItemGetResponse;
        }
    }
}
