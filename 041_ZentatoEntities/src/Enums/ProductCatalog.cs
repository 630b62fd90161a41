namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Product catalogs as the ProductCatalog column stores them.
    /// </summary>
    public enum ProductCatalog
    {
    }
}
