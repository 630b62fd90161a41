namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Product editions as the ProductEdition column stores them.
    /// </summary>
    public enum ProductEdition
    {
    }
}
