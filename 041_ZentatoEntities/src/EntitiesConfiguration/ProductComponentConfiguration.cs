/*
 * Maps the rows that link a product to one of its component products in ProductComponents. Each
 * row carries a quantity, a billing flag, a start date and an optional end date.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class ProductComponentConfiguration : EntityTypeConfiguration<ProductComponent>
    {
        public ProductComponentConfiguration()
        {
            this.ToTable("ProductComponents");

            this.HasKey(e => e.Id);

            this.Property(e => e.ExportToErp).IsRequired();

            this.Property(e => e.StartRelationDate).IsRequired();

            // A null EndRelationDate means the row stores no end date.
            this.Property(e => e.EndRelationDate).IsOptional();

            // ProductComponentId is the foreign key to the component product, not this row's key,
            // which is Id. The owning product's link through ProductId, with cascade delete, is
            // configured in BaseProductConfiguration.
            this.HasRequired(e => e.ComponentProduct)
                .WithMany()
                .HasForeignKey(d => d.ProductComponentId);

            this.Property(e => e.ProductComponentId)
                .HasColumnName("ProductComponentId")
                .IsRequired();

            this.Property(e => e.ProductId)
                .HasColumnName("ProductId")
                .IsRequired();

            this.Property(e => e.GroupBilling)
                .IsRequired();

            this.Property(e => e.Quantity)
                .IsRequired();
        }
    }
}
