namespace Zentato.Entities
{
    /// <summary>
    /// Component related to a product, with the id of its component type.
    /// </summary>
    public class ProductRelatedComponent
    {
        public string Name { get; set; }

        public int ComponentId { get; set; }

        public int ComponentTypeId { get; set; }
    }
}
