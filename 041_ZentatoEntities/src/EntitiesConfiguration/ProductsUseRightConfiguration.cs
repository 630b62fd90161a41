/*
 * Maps ProductUseRight to ProductUseRights and stores the Id key in the column ProductUseRightId.
 * AccountId and ProductId may be null; UseRightProductId may not.
 */
using Zentato.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  public class ProductsUseRightConfiguration : EntityTypeConfiguration<ProductUseRight>
  {
    public ProductsUseRightConfiguration()
    {
      ToTable("ProductUseRights");

      HasKey(e => e.Id);

      Property(e => e.Id).HasColumnName("ProductUseRightId").IsRequired();
      Property(e => e.AccountId).IsOptional();
      Property(e => e.ProductId).IsOptional();
      Property(e => e.UseRightProductId).IsRequired();
    }
  }
}
