/*
 * Links a product to a plan product, both as BaseProduct objects and as ids, with a decimal Price,
 * CreatedAt and a UserId.
 */
namespace Zentato.Entities
{
    using System;

    public class ProductPlan
    {
        public ProductPlan()
        {
        }
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int ProductPlanId { get; set; }
        public DateTime CreatedAt { get; set; }
        public int UserId { get; set; }
        public decimal Price { get; set; }
        public BaseProduct PlanProduct { get; set; }
        public BaseProduct Product { get; set; }
    }
}
