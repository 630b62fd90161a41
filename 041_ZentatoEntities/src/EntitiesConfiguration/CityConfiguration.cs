/*
 * Maps City to the Cities table, with CityID as the key and a required link to its State.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
    public class CityConfiguration : EntityTypeConfiguration<City>
    {
        public CityConfiguration()
        {
            ToTable("Cities");

            HasKey(m => m.CityId);

            Property(m => m.CityId)
                .HasColumnName("CityID")
                .IsRequired();

            // Without HasColumnName, CityCode and Name keep their property names as column names.
            // CityCode may be null and Name may not, and values over 20 or 60 characters fail
            // validation on save.
            Property(m => m.CityCode)
                .HasMaxLength(20)
                .IsOptional();

            Property(m => m.Name)
                .HasMaxLength(60)
                .IsRequired();

            Property(m => m.StateId)
                .HasColumnName("StateID")
                .IsRequired();

            #region Associations

            // StateId is also the foreign key, so every city must point at an existing state row.
            HasRequired(m => m.State)
                .WithMany()
                .HasForeignKey(m => m.StateId);

            #endregion
        }
    }
}
