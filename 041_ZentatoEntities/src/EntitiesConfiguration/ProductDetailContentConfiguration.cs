/*
 * Maps text content for a product detail to the ProductDetailsContents table. Each row belongs to
 * one required ProductDetail and carries a culture of up to 50 characters and text of up to 8000.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class ProductDetailContentConfiguration : EntityTypeConfiguration<ProductDetailContent>
    {
        public ProductDetailContentConfiguration()
        {
            this.ToTable("ProductDetailsContents");

            this.HasKey(e => e.ProductDetailsContentId);

            this.Property(e => e.Culture).HasMaxLength(50).IsRequired();

            this.Property(e => e.Text).HasMaxLength(8000).IsRequired();

            // WithMany() lets several content rows share one ProductDetailId, and nothing here
            // makes Culture unique within a detail.
            this.HasRequired(e => e.ProductDetail)
                .WithMany()
                .HasForeignKey(d => d.ProductDetailId);
        }
    }
}
