/*
 * Per-product settings used at sign-in: client id, application type, cache file location, library
 * and culture.
 */
using Zentato.AuthorizationClient.DomainEntities;

namespace Zentato.IdentityClient
{
    public interface IProductConfig
    {
        string Library { get; }
        string ClientID { get; }
        ApplicationType ApplicationType { get; }
        string CacheFilePath { get; }

        string Culture { get; }
    }
}
