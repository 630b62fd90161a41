/*
 * Maps product courtesy rows to the ProductCourtesies table. Each row pairs a required product
 * with a required courtesy product over a required start date and an optional end date, with an
 * optional ModifiedBy value.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class ProductCourtesyConfiguration : EntityTypeConfiguration<ProductCourtesy>
    {
        public ProductCourtesyConfiguration()
        {
            this.ToTable("ProductCourtesies");

            this.HasKey(e => e.Id);

            this.Property(e => e.Id)
                .HasColumnName("Id")
                .IsRequired();

            this.Property(e => e.ProductId)
                .HasColumnName("ProductId")
                .IsRequired();

            this.Property(e => e.CourtesyProductId)
                .HasColumnName("CourtesyProductId")
                .IsRequired();

            this.Property(e => e.StartDate)
                .HasColumnName("StartDate")
                .IsRequired();

            this.Property(e => e.EndDate)
                .HasColumnName("EndDate")
                .IsOptional();

            this.Property(e => e.ModifiedBy)
                .HasColumnName("ModifiedBy")
                .IsOptional();

            #region Associations

            // The two relationships reach products through separate keys: ProductId for the
            // product and CourtesyProductId for the courtesy product. Neither side gets a
            // collection back, so products do not expose their courtesies through this mapping.
            this.HasRequired(e => e.Product)
                .WithMany()
                .HasForeignKey(e => e.ProductId);

            this.HasRequired(e => e.CourtesyProduct)
                .WithMany()
                .HasForeignKey(e => e.CourtesyProductId);

            #endregion
        }
    }
}
