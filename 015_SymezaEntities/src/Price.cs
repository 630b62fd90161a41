/*
 * Pair of a list price and a selling price; PriceDiff returns list minus selling, so 100 and 80
 * give 20, and a selling price above list gives a negative result.
 */
namespace Symeza.Entities
{
    public class Price
    {
        public decimal ListPrice { get; set; }

        public decimal SellingPrice { get; set; }

        public decimal PriceDiff
        {
            get
            {
                return ListPrice - SellingPrice;
            }
        }
    }
}
