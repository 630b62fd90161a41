/*
 * Immutable product settings, built once through the constructor and handed to the identity
 * control's Initialize.
 */
using Zentato.AuthorizationClient.DomainEntities;

namespace Zentato.IdentityClient
{
    public class ProductConfig : IProductConfig
    {
        public ApplicationType ApplicationType { get; private set; }

        public string CacheFilePath { get; private set; }

        public string ClientID { get; private set; }

        public string Library { get; private set; }

        /// <summary>
        /// The constructor replaces this initializer with its culture argument. That value is sent
        /// at sign-in as the uic parameter.
        /// </summary>
        public string Culture { get; private set; } = "pt-BR";

        public ProductConfig(ApplicationType appType, string clientID, string library, string cacheFilePath, string culture)
        {
            this.ApplicationType = appType;
            this.ClientID = clientID;
            this.Library = library;
            this.CacheFilePath = cacheFilePath;
            this.Culture = culture;
        }
    }
}
