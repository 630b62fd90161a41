/*
 * Carries the JSON answer to an application version query, holding either an error code or version
 * data; every null property is left out of the output, so a response carries only the fields that
 * were filled.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using SelroLin.Model.Exceptions.ValidationErrors;

using System;






namespace SelroLin.Model.ApplicationVersionReleases.DTOs.Responses

{
    public class ApplicationVersionGetResponse

    {

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [JsonConverter(typeof(StringEnumConverter))]

        public ApplicationsVersionsErrors? ApplicationsVersionsErrors { get; private set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        public string Version { get; private set; }



        /// <summary>
        /// Written under the explicit name fileUri and filled from the constructor's url argument.
        /// </summary>
        [JsonProperty("fileUri", NullValueHandling = NullValueHandling.Ignore)]

        public string FileUri { get; private set; }


        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        public bool? HasNewVersion { get; private set; }

        /// <summary>
        /// Version and url default to null, so a call with only an error yields JSON with the error
        /// and, when it is not null, HasNewVersion.
        /// </summary>
        public ApplicationVersionGetResponse(ApplicationsVersionsErrors? applicationVersionsErrors, bool? hasNewVersion, string version = null, string url = null)

        {

            ApplicationsVersionsErrors = applicationVersionsErrors;

            Version = version;

            FileUri = url;

            HasNewVersion = hasNewVersion;

        }

    }

}
