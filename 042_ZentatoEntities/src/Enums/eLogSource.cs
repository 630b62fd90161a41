namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Enumerador que representa a fonte do log do Zentato.
    /// </summary>
    public enum eLogSource
    {
        /// <summary>
        /// These numbers must equal the LogSourceId rows in LogSources, because the ids are
        /// converted directly to this enum.
        /// </summary>
        Portal = 1,
        Downloader = 2,
        Publisher = 3,
        Update = 4,
        MediaAdmin = 5,
        ZentatoIDOnAppSecurityLock = 6,
        WebApiPublications = 7,
        PublicationsMonitoringService = 8,
        PublicationFilesSyncService = 9,
    }
}
