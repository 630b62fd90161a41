/*
 * Domain entity for a publication, made from raw values or from a PublicationGetResponse and
 * mapped into the post, put and standard requests. No constructor sets Finished or
 * ContentPublicationKey, so they start as false and null. The two setter methods are the only way
 * to change them, and they must be called before a request is built from the entity if those
 * values should go with it.
 */
using Zentato.Publisher.Model.Publications.DTOs.Responses;
using System;

namespace Zentato.Publisher.Model.Publications.Entities
{
    public class Publication
    {
        public bool Active { get; private set; }

        public bool Finished { get; private set; }

        public int PublicationId { get; }

        public string Description { get; }

        public string Version { get; }

        public int ComponentId { get; }

        public string Lenght { get; }

        public DateTime PublicationDate { get; }

        public string StorageRelativeFilesPath { get; }

        public string StorageUri { get; }

        public string ReleaseAnnotation { get; }

        public string ContentPublicationKey { get; private set; }

        /// <summary>
        /// Creates a new publication. PublicationDate comes from the local clock with its Kind set
        /// to Unspecified, so it holds local wall-clock time without a time-zone marking.
        /// PublicationId stays 0 because this overload takes no id.
        /// </summary>
        public Publication(bool active, int componentId, string description, string length, string storageRelativeFilesPath, string storageUri, string version, string releaseAnnotation)
        {
            this.Active = active;
            this.ComponentId = componentId;
            this.Description = description;
            this.Lenght = length;
            this.PublicationDate = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
            this.StorageRelativeFilesPath = storageRelativeFilesPath;
            this.StorageUri = storageUri;
            this.Version = version;
            this.ReleaseAnnotation = releaseAnnotation;
        }

        /// <summary>
        /// Full overload, used when rebuilding from a get response; the date is kept exactly as
        /// passed, Kind included.
        /// </summary>
        public Publication(int publicationId, bool active, int componentId, string description, string length, DateTime publicationDate, string storageRelativeFilesPath, string storageUri, string version, string releaseAnnotation)
        {
            PublicationId = publicationId;
            this.Active = active;
            this.ComponentId = componentId;
            this.Description = description;
            this.Lenght = length;
            this.PublicationDate = publicationDate;
            this.StorageRelativeFilesPath = storageRelativeFilesPath;
            this.StorageUri = storageUri;
            this.Version = version;
            this.ReleaseAnnotation = releaseAnnotation;
        }

        /// <summary>
        /// Like the first overload but with a caller-supplied date and no release annotation, so
        /// PublicationId stays 0 and ReleaseAnnotation stays null.
        /// </summary>
        public Publication(bool active, int componentId, string description, string length, DateTime publicationDate, string storageRelativeFilesPath, string storageUri, string version)
        {
            this.Active = active;
            this.ComponentId = componentId;
            this.Description = description;
            this.Lenght = length;
            this.PublicationDate = publicationDate;
            this.StorageRelativeFilesPath = storageRelativeFilesPath;
            this.StorageUri = storageUri;
            this.Version = version;
        }

        /// <summary>
        /// Calls .Value on PublicationId, Active, ComponentId and PublicationDate, so a response
        /// with any of these null, such as an error-only one, throws InvalidOperationException. The
        /// string fields may be null.
        /// </summary>
        public Publication(PublicationGetResponse publicationGetResponse) : this(
            publicationId: publicationGetResponse.PublicationId.Value,
            active: publicationGetResponse.Active.Value,
            componentId: publicationGetResponse.ComponentId.Value,
            description: publicationGetResponse.Description,
            length: publicationGetResponse.Length,
            publicationDate: publicationGetResponse.PublicationDate.Value,
            storageRelativeFilesPath: publicationGetResponse.StorageRelativeFilesPath,
            storageUri: publicationGetResponse.StorageUri,
            version: publicationGetResponse.Version,
            releaseAnnotation: publicationGetResponse.ReleaseAnnotation)
        { }

        /// <summary>
        /// PublicationPostRequest and PublicationPutRequest copy whatever this holds at the moment
        /// they are built.
        /// </summary>
        public void SetPublicationFinished(bool finished) => this.Finished = finished;

        public void SetContentPublicationKey(string contentPublicationKey) => this.ContentPublicationKey = contentPublicationKey;
    }
}
