/*
 * Names the application kinds with explicit values 0 to 10, so each number stays fixed even if
 * members are reordered.
 */
namespace Zentato.AuthorizationClient.DomainEntities
{
    public enum ApplicationType
    {
        Zentato = 0,
        Publisher = 1,
        Gallery = 2,
        Planner = 3,
        Update = 4,
        Services = 5,
        Industry = 6,
        Design = 7,
        Plugin = 8,
        Downloader = 9,
        ERP = 10
    }
}
