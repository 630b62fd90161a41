using System;

namespace Zentato.Entities
{
    /// <summary>
    /// One change of a product use right, with its action and date
    /// (ProductsUseRightsHistoryConfiguration).
    /// </summary>
    public class ProductUseRightsHistory
    {
        public int ProductUseRightHistoryId { get; set; }
        public int ProductUseRightId { get; set; }
        public int? AccountId { get; set; }
        public int? ProductId { get; set; }
        public int UseRightProductId { get; set; }
        public string Action { get; set; }
        public DateTime Date { get; set; }
    }
}
