using System;

namespace Zentato.Entities
{
    /// <summary>
    /// Courtesy product given with a product from StartDate; a null EndDate leaves it open-ended
    /// (ProductCourtesyConfiguration).
    /// </summary>
    public class ProductCourtesy
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int CourtesyProductId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? ModifiedBy { get; set; }
        public virtual BaseProduct Product { get; set; }
        public virtual BaseProduct CourtesyProduct { get; set; }
    }
}
