using Zentato.AuthorizationClient.DomainEntities;

namespace Zentato.Publisher.Security.Configurations
{
    /// <summary>
    /// Process-wide static settings read by IdentityProvider; call InitializeSecurityProperties
    /// before the first identity lookup.
    /// </summary>
    public sealed class SecurityInternalDefaults
    {
        /// <summary> API Type used for authentication </summary>
        public static ApplicationType ApplicationType { get; private set; }

        /// <summary> API Client ID used for authentication </summary>
        public static string ClientId { get; private set; }

        /// <summary> API Jwt Token used for authentication instead of ClientId </summary>
        public static string Jwt { get; private set; }

        /// <summary> Inicializa as propriedades usadas em comunicação com APIs </summary>
        /// <param name="applicationTypeId"> Tipo de aplicação (sistema, serviço...) </param>
        /// <param name="clientId"> Id do serviço que faz a requisição para autenticação </param>
        /// <param name="jwt"> Token JWT usado para autenticação </param>
        public static void InitializeSecurityProperties(int applicationTypeId, string clientId = "", string jwt = "")
        {
            // The int is cast without range checks, so an undefined value passes through
            // unchanged.
            ApplicationType = (ApplicationType)applicationTypeId;
            ClientId = clientId;
            // An empty string here makes lookups use the session token and skip JWT claims, same
            // as null.
            Jwt = jwt;
        }

        /// <summary> Reseta os Ids usados em comunicação com APIs </summary>
        public static void ResetToken()
        {
            Jwt = null;
            ClientId = null;
        }
    }
}
