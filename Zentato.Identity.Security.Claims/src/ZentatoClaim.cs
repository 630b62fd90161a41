namespace Zentato.Identity.Security.Claims
{
    /// <summary>
    /// One claim of the signed-in user, as the accesses service returns them (…/Claims): its type,
    /// a URI such as http://promobid.zentato.com/identity/security/claims/accountid, and its value
    /// as text.
    /// </summary>
    public class ZentatoClaim
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
