/*
 * Maps Prospect to the Prospects table, giving most properties a lowercase column name, a maximum
 * length and a nullability rule. No relationships are configured here; addresses and contacts
 * point to prospects from their own configurations.
 */
using Zentato.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  public class ProspectConfiguration: EntityTypeConfiguration<Prospect>
  {
    public ProspectConfiguration()
    {
      this.ToTable("Prospects");
      this.HasKey(m => m.ProspectId);
      this.Property(m => m.ProspectId)
        .HasColumnName("prospectID");
      // Identification has no HasColumnName, so its column keeps the property name. It is required
      // and capped at 50 characters.
      this.Property(m => m.Identification)
        .HasMaxLength(50)
        .IsRequired();
      this.Property(m => m.Nif)
        .HasColumnName("nif")
        .HasMaxLength(50)
        .IsOptional();
      this.Property(m => m.AccountType)
        .HasColumnName("accountType")
        .HasMaxLength(10)
        .IsRequired();
      this.Property(m => m.TradingName)
        .HasColumnName("tradingName")
        .HasMaxLength(60)
        .IsOptional();
      this.Property(m => m.Name)
        .HasColumnName("name")
        .HasMaxLength(60)
        .IsRequired();
      this.Property(m => m.StateInscription)
        .HasColumnName("stateInscription")
        .HasMaxLength(20)
        .IsOptional();
      // Fax is required, unlike the phone fields that follow, so its column is NOT NULL and a
      // prospect row cannot be stored without a fax value.
      this.Property(m => m.Fax)
        .HasColumnName("fax")
        .HasMaxLength(50)
        .IsRequired();
      this.Property(m => m.Phone)
        .HasColumnName("phone")
        .HasMaxLength(20)
        .IsOptional();
      this.Property(m => m.CellPhone)
        .HasColumnName("cellphone")
        .HasMaxLength(20)
        .IsOptional();
      this.Property(m => m.PhoneCommercial)
        .HasColumnName("phoneCommercial")
        .HasMaxLength(20)
        .IsOptional();
      this.Property(m => m.ContactOriginComplement)
        .HasColumnName("contactOriginComplement")
        .HasMaxLength(100)
        .IsOptional();
      // ContactOrigin holds at most 5 characters, while its free-text complement above allows 100.
      this.Property(m => m.ContactOrigin)
        .HasColumnName("contactOrigin")
        .HasMaxLength(5)
        .IsOptional();
      // Observation allows up to 8000 characters, far more than the 80 allowed for a contact's
      // observation.
      this.Property(m => m.Observation)
        .HasColumnName("observation")
        .HasMaxLength(8000)
        .IsOptional();
      this.Property(m => m.Site)
        .HasColumnName("site")
        .HasMaxLength(50)
        .IsOptional();
      // VipId is stored in the column vip and capped at 5 characters.
      this.Property(m => m.VipId)
        .HasColumnName("vip")
        .HasMaxLength(5)
        .IsOptional();
      // The three name and email pairs below, for general, shipping and billing contacts, share
      // the same caps: 40 characters for names and 60 for emails.
      this.Property(m => m.ContactName)
        .HasColumnName("contactName")
        .HasMaxLength(40)
        .IsOptional();
      this.Property(m => m.ContactEmail)
        .HasColumnName("contactEmail")
        .HasMaxLength(60)
        .IsOptional();
      this.Property(m => m.ShippingContactName)
        .HasColumnName("shippingContactName")
        .HasMaxLength(40)
        .IsOptional();
      this.Property(m => m.ShippingContactEmail)
        .HasColumnName("shippingContactEmail")
        .HasMaxLength(60)
        .IsOptional();
      this.Property(m => m.BillingContactName)
        .HasColumnName("billingContactName")
        .HasMaxLength(40)
        .IsOptional();
      this.Property(m => m.BillingContactEmail)
        .HasColumnName("billingContactEmail")
        .HasMaxLength(60)
        .IsOptional();
    }
  }
}
