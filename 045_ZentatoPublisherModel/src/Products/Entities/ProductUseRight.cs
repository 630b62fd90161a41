/*
 * Links a use-right product id to an optional product id; ProductId is the only value that can
 * change after construction, and it may be null.
 */
namespace Zentato.Publisher.Model.Products.Entities
{
    public class ProductUseRight
    {
        public int Id { get; }

        public int UseRightProductId { get; }

        public int? ProductId { get; set; }

        public ProductUseRight(int id, int useRightProductId, int? productId)
        {
            Id = id;
            UseRightProductId = useRightProductId;
            ProductId = productId;
        }
    }
}
