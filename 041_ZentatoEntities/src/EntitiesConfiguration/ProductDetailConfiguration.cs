using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  /// <summary>
  /// Configures the model conditions for this entity
  /// </summary>
  public class ProductDetailConfiguration : EntityTypeConfiguration<ProductDetail>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProductDetailConfiguration"/> class.
    /// </summary>
    public ProductDetailConfiguration()
    {
      this.ToTable("ProductDetails");
		  
      this.HasKey(e => e.ProductDetailId);

      // Description is required and limited to 200 characters.
      Property(e => e.Description).HasMaxLength(200).IsRequired();
      
      // ProductDetailContents is not mapped, so it is never loaded or saved by this context.
      this.Ignore(e => e.ProductDetailContents);
    }
  }
}
