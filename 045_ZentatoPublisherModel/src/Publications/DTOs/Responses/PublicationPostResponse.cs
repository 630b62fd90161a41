/*
 * Result of posting a publication: a list of PublicationErrors plus the stored publication's
 * fields, including storage URIs, file and package path URIs, a content key and a beta flag. Every
 * property carries NullValueHandling.Ignore, so Newtonsoft.Json leaves out any null property
 * instead of writing null. The errors list is the only required constructor argument; every other
 * argument defaults to null.
 */
using Newtonsoft.Json;
using Zentato.Publisher.Model.Exceptions;
using System;
using System.Collections.Generic;

namespace Zentato.Publisher.Model.Publications.DTOs.Responses
{
    public class PublicationPostResponse
    {
        /// <summary>
        /// A collection rather than a single value, so one response can report several errors. A
        /// null collection drops the key, but an empty collection is still written as [].
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public IEnumerable<PublicationErrors> PublicationErrors { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? PublicationId { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Active { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Deleted { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string StorageUri { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string StorageRelativeFilesPath { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? ComponentId { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Length { get; private set; }

        /// <summary>
        /// A DateTime? so that a missing date is left out rather than written as DateTime.MinValue.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PublicationDate { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Finished { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ReleaseAnnotation { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Observation { get; private set; }

        /// <summary>
        /// Holds only what the caller passes in; a key set on a Publication through
        /// SetContentPublicationKey is not copied here automatically.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string ContentPublicationKey { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string FilesPathUri { get; private set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PackagePathUri { get; private set; }

        /// <summary>
        /// Nullable, so a response that does not set it leaves it out of the JSON instead of
        /// sending false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? IsBetaVersion { get; private set; }

        /// <summary>
        /// The errors argument comes first and has no default. A success response can pass null for
        /// it, and the key is then dropped from the output. A failure response can pass only the
        /// errors and get a body holding just PublicationErrors.
        /// </summary>
        public PublicationPostResponse(IEnumerable<PublicationErrors> publicationErrors, int? publicationId = null, bool? active = null, bool? deleted = null, string storageUri = null, string storageRelativeFilesPath = null, string description = null,
                                        int? componentId = null, string version = null, string length = null, DateTime? publicationDate = null, bool? finished = null, string releaseAnnotation = null,
                                        string observation = null, string contentPublicationKey = null, string filesPathUri = null, string packagePathUri = null, bool? isBetaVersion = null)
        {
            PublicationErrors = publicationErrors;
            PublicationId = publicationId;
            Active = active;
            Deleted = deleted;
            StorageUri = storageUri;
            StorageRelativeFilesPath = storageRelativeFilesPath;
            Description = description;
            ComponentId = componentId;
            Version = version;
            Length = length;
            PublicationDate = publicationDate;
            Finished = finished;
            ReleaseAnnotation = releaseAnnotation;
            Observation = observation;
            ContentPublicationKey = contentPublicationKey;
            FilesPathUri = filesPathUri;
            PackagePathUri = packagePathUri;
            IsBetaVersion = isBetaVersion;
        }
    }
}
