namespace Zentato.Entities
{
    /// <summary>
    /// Component related to a product, with the id of its component type.
    /// </summary>
    public class ProductRelatedComponent
    {
        public int ComponentTypeId { get; set; }
    }
}
