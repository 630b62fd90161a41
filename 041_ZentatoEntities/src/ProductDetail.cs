/*
 * A detail with a Description and its ProductDetailContent texts; BaseProduct points to three
 * separate instances of it.
 */
using System.Collections.Generic;

namespace Zentato.Entities
{
    public class ProductDetail
    {
        public ProductDetail() { }
        public int ProductDetailId { get; set; }
        public string Description { get; set; }
        public List<ProductDetailContent> ProductDetailContents { get; set; }

    }
}
