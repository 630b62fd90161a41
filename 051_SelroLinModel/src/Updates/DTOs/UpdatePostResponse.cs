/*
 * Response data for one posted update: a collection of UpdatesErrors values, an id and nullable
 * copies of the update's fields. Every constructor parameter defaults to null, so callers name
 * only the values they have. Newtonsoft omits each null property from the JSON. Properties are set
 * only by the constructor.
 */
using Newtonsoft.Json;
using SelroLin.Model.Exceptions.ValidationErrors;
using System;
using System.Collections.Generic;

namespace SelroLin.Model.Updates.DTOs
{
    public class UpdatePostResponse
    {
        /// <summary>
        /// Holds a collection of errors rather than one value, and has no StringEnumConverter,
        /// unlike the error fields in UpdatesPostResponse and the server responses.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<UpdatesErrors> UpdatesErrors { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Id { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SerialNumber { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UpdateDate { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ComponentId { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PublicationVersion { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? AccountId { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string LibraryId { get; private set; }

        /// <summary>
        /// Example: new UpdatePostResponse(id: 5, serialNumber: s) serializes with only Id and
        /// SerialNumber present.
        /// </summary>
        public UpdatePostResponse(IEnumerable<UpdatesErrors> updatesErrors = null,
                                  int? id                                   = null,
                                  string serialNumber                       = null,
                                  DateTime? updateDate                      = null,
                                  int? componentId                          = null,
                                  string publicationVersion                 = null,
                                  int? accountId                            = null,
                                  string libraryId                          = null)
        {
            this.UpdatesErrors  = updatesErrors;
            this.Id             = id;
            this.SerialNumber   = serialNumber;
            this.UpdateDate     = updateDate;
            this.ComponentId    = componentId;
            this.PublicationVersion = publicationVersion;
            this.AccountId      = accountId;
            this.LibraryId      = libraryId;
        }
    }
}
