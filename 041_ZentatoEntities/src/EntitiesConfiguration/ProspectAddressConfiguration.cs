/*
 * Maps ProspectAddress to ProspectsAddresses with lowercase column names, a length cap per string
 * field and a nullability rule per field. It also ties each address to exactly one Prospect
 * through the prospectID foreign key. The caps become column sizes when EF builds the schema.
 */
using Zentato.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  public class ProspectAddressConfiguration: EntityTypeConfiguration<ProspectAddress>
  {
    public ProspectAddressConfiguration()
    {
      this.ToTable("ProspectsAddresses");
      this.HasKey(m => m.AddressId);
      this.Property(m => m.AddressId)
        .HasColumnName("addressID")
        .IsRequired();
      this.Property(m => m.AddressType)
        .HasColumnName("addressType")
        .HasMaxLength(10)
        .IsRequired();
      this.Property(m => m.PostalCode)
        .HasColumnName("postalCode")
        .HasMaxLength(8)
        .IsOptional();
      this.Property(m => m.Street)
        .HasColumnName("street")
        .HasMaxLength(100)
        .IsOptional();
      this.Property(m => m.Number)
        .HasColumnName("number")
        .HasMaxLength(8)
        .IsOptional();
      this.Property(m => m.Complement)
        .HasColumnName("complement")
        .HasMaxLength(60)
        .IsOptional();
      this.Property(m => m.District)
        .HasColumnName("district")
        .HasMaxLength(60)
        .IsOptional();
      // CityName is stored in the column city. CityId, StateId and CountryId below are nullable
      // ids with no relationship configured here.
      this.Property(m => m.CityName)
        .HasColumnName("city")
        .HasMaxLength(32)
        .IsOptional();
      this.Property(m => m.CityId)
        .HasColumnName("cityID")
        .IsOptional();
      this.Property(m => m.StateId)
        .HasColumnName("stateID")
        .IsOptional();
      this.Property(m => m.CountryId)
        .HasColumnName("countryId")
        .IsOptional();
      // Every address row needs a prospect. WithMany() with no argument leaves Prospect without an
      // addresses collection in this mapping.
      this
        .HasRequired(m => m.Prospect)
        .WithMany()
        .HasForeignKey(m => m.ProspectId);
      this.Property(m => m.ProspectId)
        .HasColumnName("prospectID")
        .IsRequired();

    }
  }
}
