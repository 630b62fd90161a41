/*
 * Maps a builder to a new, empty access by its exact runtime type: the online builder gives
 * OnlineAccess and the offline builder gives OfflineAccess. Any other builder type, including a
 * subclass of those two, yields null.
 */
using Zentato.AuthorizationClient.AccessControl.Builders;
using Zentato.AuthorizationClient.AccessControl.Entities;

namespace Zentato.AuthorizationClient.AccessControl.Factories
{
    internal static class AccessFactory
    {
        public static AppAccess Fabricate(AppAccessBuilder builder)
        {
            var builderType = builder.GetType();

            if (builderType == typeof(OnlineAppAccessBuilder))
                return new OnlineAccess();
            
            if (builderType == typeof(OfflineAppAccessBuilder))
                return new OfflineAccess();
            
            return null;
        }
    }
}
