/*
 * Drives an AppAccessBuilder through a fixed sequence of steps. The sequence turns an
 * Authentication, the main library name, the local cache file and the claims service address into
 * a built AppAccess, which GetAppAccess then hands back.
 */
using Zentato.AuthorizationClient.AccessControl.Entities;
using Zentato.AuthorizationClient.DomainEntities;
using Symeza.DataAccess.Services;

namespace Zentato.AuthorizationClient.AccessControl.Builders
{
    internal class AppAccessProducer
    {
        AppAccessBuilder _accessBuilder;

        public AppAccessProducer(AppAccessBuilder accessBuilder)
        {
            _accessBuilder = accessBuilder;
        }

        public AppAccess GetAppAccess()
        {
            return _accessBuilder.GetAppAccess();
        }

        public void ProduceAccess(WebApiRequester requester, string accessesServiceAddress, Authentication authentication, string mainApplicationLibrary, string localCacheFile)
        {
            // Creation must come first, because every setter after it writes into the access it
            // makes.
            _accessBuilder.CreateAppAccess(authentication.TokenId);
            _accessBuilder.SetZentatoLibrary(authentication.ZentatoLibrary);
            _accessBuilder.SetMainLibrary(mainApplicationLibrary);
            _accessBuilder.SetZentatoSerialNumber(authentication.SerialNumber);
            _accessBuilder.SetAuthenticationAccount(authentication.AccountId);
            _accessBuilder.SetLocalCache(localCacheFile);
            _accessBuilder.SetAppClaimsRepository(requester, accessesServiceAddress);
            _accessBuilder.SetAppApplicationType(authentication.ApplicationType.ToString());
            // Build runs last because it reads the ZentatoLibrary and LocalCache set above to look
            // up the cached account.
            _accessBuilder.BuildAccess();
        }
    }
}
