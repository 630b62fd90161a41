/*
 * Maps Company to the Companies table, keyed on CompanyId, with a required Name of up to 60
 * characters, a required Identification of up to 50 characters and a required ErpId, all under
 * their property names.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class CompanyConfiguration : EntityTypeConfiguration<Company>
    {
        public CompanyConfiguration()
        {
            this.ToTable("Companies");

            this.HasKey(e => e.CompanyId);

            this.Property(e => e.Name).HasMaxLength(60).IsRequired();

            this.Property(e => e.Identification).HasMaxLength(50).IsRequired();

            this.Property(e => e.ErpId).IsRequired();
        }
    }
}
