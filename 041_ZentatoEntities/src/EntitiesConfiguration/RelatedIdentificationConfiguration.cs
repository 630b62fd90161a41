/*
 * Maps AccountsRelatedIdentification to AccountsRelatedIdentifications, with two columns named
 * after their properties.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  /// <summary>
  /// Configure the AccountsRelatedIdentifications
  /// </summary>
    public class RelatedIdentificationConfiguration : EntityTypeConfiguration<AccountsRelatedIdentification>
    {
      public RelatedIdentificationConfiguration()
      {
        // No HasKey is given, so EF must find the key through its conventions or through
        // attributes on the entity.
        ToTable("AccountsRelatedIdentifications");
        Property(m => m.Identification).HasColumnName("Identification");
        Property(m => m.RelatedIdentification).HasColumnName("RelatedIdentification");

      }
    }
}
