/*
 * Maps each pairing of a country with a portal store to the CountriesPortalStores table.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
    public class CountryPortalStoreConfiguration : EntityTypeConfiguration<CountryPortalStore>
    {
        public CountryPortalStoreConfiguration()
        {
            ToTable("CountriesPortalStores");

            // The key is the pair, so the same country and store can be linked only once. ContryId
            // is stored in the CountryID column, and no relationship is configured here.
            HasKey(m => new { m.ContryId, m.PortalStoreId });

            Property(m => m.ContryId)
                .HasColumnName("CountryID")
                .IsRequired();

            Property(m => m.PortalStoreId)
                .HasColumnName("PortalStoreID")
                .IsRequired();
        }
    }
}
