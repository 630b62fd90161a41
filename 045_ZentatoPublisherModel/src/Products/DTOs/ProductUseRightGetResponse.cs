/*
 * Links a use-right product id to an optional product id under the record's own Id.
 */
namespace Zentato.Publisher.Model.Products.DTOs
{
    public class ProductUseRightGetResponse
    {
        public int Id { get; set; }

        public int UseRightProductId { get; set; }

        public int? ProductId { get; set; }
    }
}
