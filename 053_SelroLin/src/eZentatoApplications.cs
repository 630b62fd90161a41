using Zentato.AuthorizationClient.DomainEntities;

namespace SelroLin
{
    /// <summary>
    /// The applications as the security module numbers them (ApplicationType); the updater is Update.
    /// </summary>
    public enum eZentatoApplications
    {
        SelroLin = ApplicationType.Update
    }
}
