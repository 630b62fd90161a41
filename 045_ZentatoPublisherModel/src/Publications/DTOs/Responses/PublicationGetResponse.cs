/*
 * Read model of one publication as returned by a get, with every value nullable plus an optional
 * PublicationErrors value. All properties are getter-only and default to null, so an error
 * response can be made by passing only the error. Publication's constructor calls .Value on
 * PublicationId, Active, ComponentId and PublicationDate, so an entity can be rebuilt only from
 * responses where those four are set.
 */
using Zentato.Publisher.Model.Exceptions;
using System;

namespace Zentato.Publisher.Model.Publications.DTOs.Responses
{
    public class PublicationGetResponse
    {
        public PublicationErrors? PublicationErrors { get; }

        public bool? Active { get; }

        public int? PublicationId { get; }

        public string Description { get; }

        public string Version { get; }

        public int? ComponentId { get; }

        public string Length { get; }

        public DateTime? PublicationDate { get; }

        public string StorageRelativeFilesPath { get; }

        public string StorageUri { get; }

        public string ReleaseAnnotation { get; }

        /// <summary>
        /// There is no ContentPublicationKey or Finished here, so a Publication rebuilt from this
        /// response leaves them null and false.
        /// </summary>
        public PublicationGetResponse(PublicationErrors? publicationErrors = null, bool? active = null, int? publicationId = null, string description = null, string version = null, int? componentId = null, string length = null,
                                        DateTime? publicationDate = null, string storageRelativeFilesPath = null, string storageUri = null, string releaseAnnotation = null)
        {
            PublicationErrors = publicationErrors;
            Active = active;
            PublicationId = publicationId;
            Description = description;
            Version = version;
            ComponentId = componentId;
            Length = length;
            PublicationDate = publicationDate;
            StorageRelativeFilesPath = storageRelativeFilesPath;
            StorageUri = storageUri;
            ReleaseAnnotation = releaseAnnotation;
        }
    }
}
