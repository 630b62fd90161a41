/*
 * Response data for posting a batch of updates: one optional UpdatesErrors value written by name,
 * plus per-update responses; null members are left out of the JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SelroLin.Model.Exceptions.ValidationErrors;
using System.Collections.Generic;

namespace SelroLin.Model.Updates.DTOs
{
    public class UpdatesPostResponse
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter))]
        public UpdatesErrors? UpdatesErrors { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<UpdatePostResponse> UpdatesPostResponses { get; set; }
        /// <summary>
        /// The list defaults to null; both properties stay publicly settable.
        /// </summary>
        public UpdatesPostResponse(UpdatesErrors? updatesErrors, IEnumerable<UpdatePostResponse> updatesPostResponses = null)
        {
            UpdatesErrors = updatesErrors;
            UpdatesPostResponses = updatesPostResponses;
        }
    }
}
