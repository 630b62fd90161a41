/*
 * Request body for posting a publication, built either from raw values or from a Publication
 * entity. Every field is nullable, so the explicit constructor can leave any of them unset. The
 * entity constructor wraps the entity's value-type fields in nullables, so those fields are always
 * present, and it copies Lenght into Length.
 */
using Zentato.Publisher.Model.Publications.Entities;
using System;

namespace Zentato.Publisher.Model.Publications.DTOs.Requests
{
    public class PublicationPostRequest
    {
        public bool? Active { get; private set; }

        public bool? Finished { get; private set; }

        public int? PublicationId { get; }

        public string Description { get; }

        public string Version { get; }

        public int? ComponentId { get; }

        public string Length { get; }

        public DateTime? PublicationDate { get; }

        public string StorageRelativeFilesPath { get; }

        public string StorageUri { get; }

        public string ReleaseAnnotation { get; }

        public string ContentPublicationKey { get; }

        /// <summary>
        /// Assigns every argument as given, with no checks; nulls stay null.
        /// </summary>
        public PublicationPostRequest(bool? active, bool? finished, int? publicationId, string description, string version, int? componentId, string length, DateTime? publicationDate, string storageRelativeFilesPath, string storageUri, string releaseAnnotation, string contentPublicationKey)
        {
            this.Active = active;
            this.Finished = finished;
            this.PublicationId = publicationId;
            this.Description = description;
            this.Version = version;
            this.ComponentId = componentId;
            this.Length = length;
            this.PublicationDate = publicationDate;
            this.StorageRelativeFilesPath = storageRelativeFilesPath;
            this.StorageUri = storageUri;
            this.ReleaseAnnotation = releaseAnnotation;
            this.ContentPublicationKey = contentPublicationKey;
        }

        /// <summary>
        /// Maps a Publication field by field. It reads publication members directly, so a null
        /// publication throws before any assignment. An entity built by the shorter Publication
        /// constructors carries PublicationId 0, and that 0 is sent here as a real value, not as
        /// null. Finished is false unless SetPublicationFinished was called first.
        /// </summary>
        public PublicationPostRequest(Publication publication) : this(
            new bool?(publication.Active),
            new bool?(publication.Finished),
            new int?(publication.PublicationId),
            publication.Description,
            publication.Version,
            new int?(publication.ComponentId),
            publication.Lenght,
            new DateTime?(publication.PublicationDate),
            publication.StorageRelativeFilesPath,
            publication.StorageUri,
            publication.ReleaseAnnotation,
            publication.ContentPublicationKey)
        { }
    }
}
