namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Account categories as the account stores them.
    /// </summary>
    public enum AccountCategory
    {
    }
}
