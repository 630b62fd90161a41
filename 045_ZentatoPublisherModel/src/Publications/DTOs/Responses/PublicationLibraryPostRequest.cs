/*
 * Mutable request for creating a publication library, built either from raw values or from a
 * PublicationLibrary entity.
 */
using Zentato.Publisher.Model.Publications.Entities;

namespace Zentato.Publisher.Model.Publications.DTOs.Responses
{
    public class PublicationLibraryPostRequest
    {
        public int PublicationId { get; set; }

        public string Name { get; set; }

        public string Revision { get; set; }

        public string Version { get; set; }

        public PublicationLibraryPostRequest(int publicationId, string name, string revision, string version)
        {
            PublicationId = publicationId;
            Name = name;
            Revision = revision;
            Version = version;
        }

        /// <summary>
        /// Copies the entity's four values. PublicationLibrary's constructor takes publicationId
        /// last while this one takes it first, so positional calls must follow each signature.
        /// </summary>
        public PublicationLibraryPostRequest(PublicationLibrary publicationLibrary) : this(publicationLibrary.PublicationId, publicationLibrary.Name, publicationLibrary.Revision, publicationLibrary.Version) { }
    }
}
