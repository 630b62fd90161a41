/*
 * Chooses the builder for an access from the network flag given at construction. It returns
 * OfflineAppAccessBuilder when the network is unavailable and OnlineAppAccessBuilder otherwise.
 * Each call to Fabricate returns a new builder.
 */
using Zentato.AuthorizationClient.AccessControl.Builders;
using Zentato.AuthorizationClient.DomainEntities;
using Symeza.DataAccess.Services;

namespace Zentato.AuthorizationClient.AccessControl.Factories
{
    internal class AccessBuilderFactory
    {
        private string _zentatoLibrary;
        private Authentication _authentication;
        private bool _isNetworkAvailable;

        public AccessBuilderFactory(string zentatoLibrary, Authentication authentication, bool isNetworkAvailable)
        {
            _zentatoLibrary = zentatoLibrary;
            _authentication = authentication;
            _isNetworkAvailable = isNetworkAvailable;
        }

        public AppAccessBuilder Fabricate()
        {
            if (!_isNetworkAvailable)
                return new OfflineAppAccessBuilder();
            else
                return new OnlineAppAccessBuilder();
        }
    }
}
