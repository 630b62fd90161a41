/*
 * Immutable library record tied to a publication by id; its constructor takes publicationId last,
 * and PublicationLibraryPostRequest copies all four values from it.
 */
namespace Zentato.Publisher.Model.Publications.Entities
{
    public class PublicationLibrary
    {
        public int PublicationId { get; }

        public string Name { get; }

        public string Revision { get; }

        public string Version { get; }

        public PublicationLibrary(string name, string revision, string version, int publicationId)
        {
            PublicationId = publicationId;
            Name = name;
            Revision = revision;
            Version = version;
        }
    }
}
