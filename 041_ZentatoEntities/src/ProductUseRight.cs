namespace Zentato.Entities
{
    /// <summary>
    /// Use right of a product, for an account or a product; both are optional
    /// (ProductsUseRightConfiguration).
    /// </summary>
    public class ProductUseRight
    {
        public int Id { get; set; }
        public int? AccountId { get; set; }
        public int? ProductId { get; set; }
        public int UseRightProductId { get; set; }
    }
}
