using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{

  /// <summary>
  /// Configures the model conditions for this entity
  /// </summary>
  public class ProductSubGroupConfiguration: EntityTypeConfiguration<ProductSubGroup>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProductSubGroupConfiguration"/> class.
    /// </summary>
    public ProductSubGroupConfiguration()
    {
      // The table name uses a lowercase "g" in "Subgroups", unlike the class name, and must match
      // the database exactly.
      this.ToTable("ProductSubgroups");
      this.HasKey(e => e.ProductSubgroupId);
      this.Property(e => e.ProductSubgroupId)
        .HasColumnName("ProductSubgroupId")
        .IsRequired();
      this.Property(e => e.Name)
        .HasColumnName("Name")
        .IsRequired();
      // ErpId carries no IsRequired, so it stays nullable when its type allows it.
      this.Property(e => e.ErpId)
        .HasColumnName("ErpId");
    }
  }
}
