/*
 * One text of a ProductDetail, tagged with a Culture string and linked both by ProductDetailId and
 * by a ProductDetail reference.
 */
namespace Zentato.Entities
{
    public class ProductDetailContent
    {
        public ProductDetailContent() { }
        public int ProductDetailsContentId { get; set; }
        public string Culture { get; set; }
        public string Text { get; set; }       
        public int ProductDetailId { get; set; }
        public ProductDetail ProductDetail { get; set; }
    }
}
