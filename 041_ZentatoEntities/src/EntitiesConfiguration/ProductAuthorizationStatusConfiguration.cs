/*
 * Maps the authorization status lookup to the ProductAuthorizationsStatus table, with the key
 * stored as StatusId and a required description of up to 25 characters.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class ProductAuthorizationStatusConfiguration : EntityTypeConfiguration<ProductAuthorizationStatus>
    {
        public ProductAuthorizationStatusConfiguration()
        {
            this.ToTable("ProductAuthorizationsStatus");

            this.HasKey(pas => pas.Id);

            this.Property(pas => pas.Id).HasColumnName("StatusId");

            this.Property(pas => pas.Description).IsRequired().HasMaxLength(25);
        }
    }
}
