/*
 * Static, process-wide security settings: an application type cast from an integer, a client id
 * and a JWT. They are set together at initialization, and the token can later be replaced or
 * cleared.
 */
using Zentato.AuthorizationClient.DomainEntities;

namespace SelroLin.Security.Configurations;

public sealed class SecurityInternalDefaults
{
    public static ApplicationType ApplicationType { get; private set; }

    public static string ClientId { get; private set; }

    public static string Jwt { get; private set; }

    public static void InitializeSecurityProperties(int applicationTypeId, string clientId = "", string jwt = "")
    {
        ApplicationType = (ApplicationType)applicationTypeId;
        ClientId = clientId;
        Jwt = jwt;
    }

    /// <summary>
    /// Clears both the token and the client id but leaves ApplicationType as it was.
    /// </summary>
    public static void ResetToken()
    {
        Jwt = null;
        ClientId = null;
    }

    public static void SetToken(string jwt)
    {
        Jwt = jwt;
    }
}
