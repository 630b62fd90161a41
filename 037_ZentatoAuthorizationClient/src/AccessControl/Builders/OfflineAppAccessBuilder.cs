/*
 * Fills an access for the no-network case. The library and local cache are taken as given, while
 * the serial number and account are always cleared to null whatever the authentication supplied.
 * OfflineAccess.Build then recovers the account from the cache.
 */
using Zentato.AuthorizationClient.DomainEntities;

namespace Zentato.AuthorizationClient.AccessControl.Builders
{
    internal class OfflineAppAccessBuilder : AppAccessBuilder
    {
        public OfflineAppAccessBuilder() : base() { }

        public override void SetZentatoLibrary(string value)
        {
            access.ZentatoLibrary = value;
        }

        public override void SetZentatoSerialNumber(string value)
        {
            access.ZentatoSerialNumber = null; // Force the SerialNumber to be null
        }

        public override void SetAuthenticationAccount(int? value)
        {
            access.AuthenticationAccount = null; // Force the AuthenticationAccount to be null
        }

        public override void SetLocalCache(string localCacheFile)
        {
            access.LocalCache = new LocalCache(localCacheFile);
        }
    }
}
