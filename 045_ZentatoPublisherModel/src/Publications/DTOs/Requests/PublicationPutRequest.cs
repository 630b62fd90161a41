/*
 * Full-update request for a publication. Its flags, component id and date are non-nullable, so
 * every field always has a value, and all setters are public. Unlike PublicationPostRequest, it
 * carries no PublicationId, ReleaseAnnotation or ContentPublicationKey.
 */
using Zentato.Publisher.Model.Publications.Entities;
using System;

namespace Zentato.Publisher.Model.Publications.DTOs.Requests
{
    public class PublicationPutRequest
    {
        public bool Active { get; set; }

        public string StorageUri { get; set; }

        public string StorageRelativeFilesPath { get; set; }

        public string Description { get; set; }

        public int ComponentId { get; set; }

        public string Version { get; set; }

        public string Length { get; set; }

        public DateTime PublicationDate { get; set; }

        public bool Finished { get; set; }

        public PublicationPutRequest(bool active, string storageUri, string storageRelativeFilesPath, string description, int componentId, string version, string length, DateTime publicationDate, bool finished)
        {
            this.Active = active;
            this.StorageUri = storageUri;
            this.StorageRelativeFilesPath = storageRelativeFilesPath;
            this.Description = description;
            this.ComponentId = componentId;
            this.Version = version;
            this.Length = length;
            this.PublicationDate = publicationDate;
            this.Finished = finished;
        }

        /// <summary>
        /// Copies a Publication field by field, taking Lenght into Length. Finished is whatever
        /// SetPublicationFinished last set on the entity, or false if it was never called. A null
        /// publication throws before any assignment.
        /// </summary>
        public PublicationPutRequest(Publication publication) : this(
            publication.Active,
            publication.StorageUri,
            publication.StorageRelativeFilesPath,
            publication.Description,
            publication.ComponentId,
            publication.Version,
            publication.Lenght,
            publication.PublicationDate,
            publication.Finished)
        { }
    }
}
