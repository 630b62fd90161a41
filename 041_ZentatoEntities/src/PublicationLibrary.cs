namespace Zentato.Entities
{
    /// <summary>
    /// Library shipped with a publication (PublicationsLibrariesConfigurations).
    /// </summary>
    public class PublicationLibrary
    {
        public int PublicationLibraryId { get; set; }
        public int PublicationId { get; set; }
        public string Name { get; set; }
        public string Revision { get; set; }
        public string Version { get; set; }
        public virtual Publication Publication { get; set; }
    }
}
