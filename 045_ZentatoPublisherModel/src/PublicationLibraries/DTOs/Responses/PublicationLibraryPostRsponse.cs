/*
 * Carries the outcome of a publication-library post: an optional PublicationLibraryErrors value
 * plus the record's ids, name, version and revision. Every constructor argument defaults to null,
 * so a caller can build an error-only response by passing just the error. All setters are private,
 * so the values are fixed once built.
 */
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.PublicationLibraries.DTOs.Responses
{
    public class PublicationLibraryPostRsponse
    {
        public PublicationLibraryErrors? PublicarionLibraryErrors { get; private set; }

        public int? PublicationLibraryId { get; private set; }

        public int? PublicationId { get; private set; }

        public string Name { get; private set; }

        public string Version { get; private set; }

        public string Revision { get; private set; }

        public PublicationLibraryPostRsponse(PublicationLibraryErrors? publicationLibraryErrors = null, int? publicationLibraryId = null, int? publicationId = null, string name = null, string version = null, string revision = null)
        {
            PublicarionLibraryErrors = publicationLibraryErrors;
            PublicationLibraryId = publicationLibraryId;
            PublicationId = publicationId;
            Name = name;
            Version = version;
            Revision = revision;
        }
    }
}
