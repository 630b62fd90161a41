namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Group companies, numbered as their CompanyId.
    /// </summary>
    public enum eCompany
    {
        SymezaSoftwares = 1,
        SYRAVIA = 2,
        Faro = 3
    }
}
