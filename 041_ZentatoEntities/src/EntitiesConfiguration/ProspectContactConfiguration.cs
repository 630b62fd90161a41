/*
 * Maps ProspectContact to ProspectsContacts with lowercase columns, keyed by contactID. Each
 * contact must belong to one Prospect through prospectID.
 */
using Zentato.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  public class ProspectContactConfiguration: EntityTypeConfiguration<ProspectContact>
  {
    public ProspectContactConfiguration()
    {
      this.ToTable("ProspectsContacts");
      this.HasKey(m => m.ContactId);
      this.Property(m => m.ContactId)
        .HasColumnName("contactID")
        .IsRequired();
      // Name is the only required text field; every other text column accepts null.
      this.Property(m => m.Name)
        .HasColumnName("name")
        .HasMaxLength(50)
        .IsRequired();
      this.Property(m => m.Function)
        .HasColumnName("function")
        .HasMaxLength(50)
        .IsOptional();
      this.Property(m => m.Birthday)
        .HasColumnName("birthday")
        .IsOptional();
      this.Property(m => m.Email)
        .HasColumnName("email")
        .HasMaxLength(80)
        .IsOptional();
      // Phone and fax are capped at 15 characters here, shorter than the 20 used for prospect
      // phones. The extension goes in phoneBranch, at most 6.
      this.Property(m => m.Phone)
        .HasColumnName("phone")
        .HasMaxLength(15)
        .IsOptional();
      this.Property(m => m.PhoneBranch)
        .HasColumnName("phoneBranch")
        .HasMaxLength(6)
        .IsOptional();
      this.Property(m => m.Fax)
        .HasColumnName("fax")
        .HasMaxLength(15)
        .IsOptional();
      this.Property(m => m.Observation)
        .HasColumnName("observation")
        .HasMaxLength(80)
        .IsOptional();
      // This is a required reference with no inverse collection; its foreign key column is the
      // prospectID configured just below.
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
