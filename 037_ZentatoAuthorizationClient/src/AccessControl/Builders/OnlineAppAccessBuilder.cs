/*
 * Fills an access for the networked case. It copies the library, serial number and account from
 * the authentication unchanged and opens the local cache file. OnlineAccess.Build can later
 * replace the account with a cached one for the same library.
 */
using Zentato.AuthorizationClient.DomainEntities;

namespace Zentato.AuthorizationClient.AccessControl.Builders
{
    internal class OnlineAppAccessBuilder : AppAccessBuilder
    {
        public OnlineAppAccessBuilder() : base() { }


        public override void SetZentatoLibrary(string value)
        {
            access.ZentatoLibrary = value;
        }

        public override void SetZentatoSerialNumber(string value)
        {
            access.ZentatoSerialNumber = value;
        }

        public override void SetAuthenticationAccount(int? value)
        {
            access.AuthenticationAccount = value;
        }

        public override void SetLocalCache(string localCacheFile)
        {
            access.LocalCache = new LocalCache(localCacheFile);
        }
    }
}
