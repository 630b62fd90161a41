/*
 * Request naming a library by name, revision and version for one publication.
 */
namespace Zentato.Publisher.Model.Publications.DTOs
{
    public class PublicationLibraryPostRequest
    {
        public int PublicationId { get; set; }
        public string Name { get; set; }
        public string Revision { get; set; }
        public string Version { get; set; }


        /// <summary>
        /// This is the only constructor, so the class has no parameterless one and callers supply
        /// all four values at creation.
        /// </summary>
        public PublicationLibraryPostRequest(int publicationId, string name, string revision, string version)
        {
            PublicationId = publicationId;
            Name = name;
            Revision = revision;
            Version = version;
        }
    }
}
