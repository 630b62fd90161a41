/*
 * Describes, as a JSON response, one published component in a publication package or an error for
 * it. Every property is nullable and is left out of the serialized JSON when null. An error
 * response can therefore carry just the error, and a normal one just the publication fields. The
 * constructor sets every value, and the setters are private.
 */
using Newtonsoft.Json;
using SelroLin.Model.Components.Enums;
using SelroLin.Model.Exceptions.ValidationErrors;
using SelroLin.Model.Publications.Entities;
using System;
using System.Collections.Generic;

namespace SelroLin.Model.PublicationPackageItems.DTOs.Responses
{
    public class PublicationPackageItemGetResponse
    {
        /// <summary>
        /// StringEnumConverter writes the error as its enum name rather than its number.
        /// ComponentType has no converter, so Json.NET writes it as a number.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public PublicationPackageItemsErrors? PublicationPackageItemsErrors { private set; get; }

        /// <summary>
        /// NullValueHandling.Ignore drops the key from the output when the value is null, so
        /// readers must treat a missing key as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? PublicationId { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ComponentId { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ComponentName { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public eComponentType? ComponentType { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PublicationDate { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PublicationVersion { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsVisibleOnUI { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ComponentProductId { private set; get; }

        /// <summary>
        /// RelativeUrl and BaseUrl are kept separate, and nothing here joins them into one address.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string RelativeUrl { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BaseUrl { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PublicationDescription { private set; get; }

        /// <summary>
        /// The compatibility list is stored by reference, not copied, so later edits to the
        /// caller's list appear in this response.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<PublicationCompatibility> Compatibilities { private set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsBetaVersion { private set; get; }

        /// <summary>
        /// Takes all fourteen values positionally, in the same order as the properties, and assigns
        /// each one unchanged.
        /// </summary>
        public PublicationPackageItemGetResponse(PublicationPackageItemsErrors? publicationPackageItemsErrors, int? publicationId, int? componentId, string componentName,
            eComponentType? eComponentType, DateTime? publicationDate, string publicationVersion, bool? isVisibleOnUI, int? componentProductId, string relativeUrl,
            string baseUrl, string publicationDescription, List<PublicationCompatibility> compatibilities, bool? isBetaVersion)
        {
            PublicationPackageItemsErrors = publicationPackageItemsErrors;
            PublicationId = publicationId;
            ComponentId = componentId;
            ComponentName = componentName;
            ComponentType = eComponentType;
            PublicationDate = publicationDate;
            PublicationVersion = publicationVersion;
            IsVisibleOnUI = isVisibleOnUI;
            ComponentProductId = componentProductId;
            RelativeUrl = relativeUrl;
            BaseUrl = baseUrl;
            PublicationDescription = publicationDescription;
            Compatibilities = compatibilities;
            IsBetaVersion = isBetaVersion;
        }
    }
}
