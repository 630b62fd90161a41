/*
 * Maps ProductPlan to the ProductsPlans table with Entity Framework's fluent API: Id is the key,
 * and UserId, Price and CreatedAt are non-null columns.
 */
using Zentato.Entities;
using Zentato.Entities.Identity;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  /// <summary>
  /// Configuration of product plans
  /// </summary>
  public class ProductsPlansConfiguration : EntityTypeConfiguration<ProductPlan>
  {
    public ProductsPlansConfiguration()
    {
      ToTable("ProductsPlans");

      HasKey(e => e.Id);

      Property(e => e.UserId).HasColumnName("UserId").IsRequired();
      Property(e => e.Price).HasColumnName("Price").IsRequired();
      Property(e => e.CreatedAt).HasColumnName("CreatedAt").IsRequired();

      // PlanProduct is a required reference whose foreign key is ProductPlanId. WithMany() with no
      // argument gives the target no plans collection. ProductId below is a separate required
      // column that no relationship here uses.
      HasRequired(e => e.PlanProduct).WithMany().HasForeignKey(e => e.ProductPlanId);

      Property(e => e.ProductPlanId).HasColumnName("ProductPlanId").IsRequired();
      Property(e => e.ProductId).HasColumnName("ProductId").IsRequired();

    }
  }
}
