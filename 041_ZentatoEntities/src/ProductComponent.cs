/*
 * Links a product to a component product, both as BaseProduct objects and as ids. It holds a
 * Quantity, group billing and ERP export flags, and a StartRelationDate with an optional
 * EndRelationDate.
 */
using System;

namespace Zentato.Entities
{
    public class ProductComponent
    {
        public ProductComponent() { }

        public int Id { get; set; }
        public BaseProduct ComponentProduct { get; set; }
        public int ProductComponentId { get; set; }
        public int ProductId { get; set; }
        public bool ExportToErp { get; set; }
        public DateTime StartRelationDate { get; set; }
        public DateTime? EndRelationDate { get; set; }
        public BaseProduct Product { get; set; }

        public bool GroupBilling { get; set; }

        public int Quantity { get; set; }
    }
}
