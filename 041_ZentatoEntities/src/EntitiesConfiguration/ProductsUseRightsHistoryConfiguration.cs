/*
 * Maps ProductUseRightsHistory to its own table, keyed by ProductUseRightHistoryId. It repeats
 * ProductUseRight's columns and adds a required Action and Date.
 */
using Zentato.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  public class ProductsUseRightsHistoryConfiguration : EntityTypeConfiguration<ProductUseRightsHistory>
  {
    public ProductsUseRightsHistoryConfiguration()
    {
      ToTable("ProductUseRightsHistory");

      HasKey(e => e.ProductUseRightHistoryId);
      // ProductUseRightId is set up only as a required column; no relationship to ProductUseRight
      // is declared here.
      Property(e => e.ProductUseRightId).IsRequired();
      Property(e => e.AccountId).IsOptional();
      Property(e => e.ProductId).IsOptional();
      Property(e => e.UseRightProductId).IsRequired();
      Property(e => e.Action).IsRequired();
      Property(e => e.Date).IsRequired();
    }
  }
}
