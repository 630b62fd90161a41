/*
 * Maps Country to the Countries table, keyed on CountryID, with a required code of up to 5
 * characters and a required name of up to 60; longer values fail validation on save.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
    public class CountryConfiguration : EntityTypeConfiguration<Country>
    {
        public CountryConfiguration()
        {
            ToTable("Countries");

            HasKey(m => m.CountryId);

            Property(m => m.CountryId)
                .HasColumnName("CountryID")
                .IsRequired();

            Property(m => m.CountryCode)
                .HasMaxLength(5)
                .IsRequired();

            Property(m => m.Name)
                .HasMaxLength(60)
                .IsRequired();
        }
    }
}
