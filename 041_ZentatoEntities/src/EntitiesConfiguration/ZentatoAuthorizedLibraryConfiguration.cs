/*
 * Maps ZentatoAuthorizedLibrary to ZentatoAuthorizedLibraries, keyed by Id. Column names equal
 * property names, and all five configured columns are non-null.
 */
using Zentato.Entities;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;

namespace Zentato.Entities.EntitiesConfiguration
{
  /// <summary>
  /// Configuration for the authorized library entity
  /// </summary>
  public class ZentatoAuthorizedLibraryConfiguration : EntityTypeConfiguration<ZentatoAuthorizedLibrary>
  {
    public ZentatoAuthorizedLibraryConfiguration()
    {
      this.ToTable("ZentatoAuthorizedLibraries");
      this.HasKey(p => p.Id);
      this.Property(p => p.Id)
        .HasColumnName("Id")
        .IsRequired();
      this.Property(p => p.ZentatoLibrary)
        .HasColumnName("ZentatoLibrary")
        .IsRequired();
      // Each row pairs a ZentatoLibrary with an AuthorizedLibrary; both are mandatory.
      this.Property(p => p.AuthorizedLibrary)
        .HasColumnName("AuthorizedLibrary")
        .IsRequired();
      this.Property(p => p.CreationDate)
        .HasColumnName("CreationDate")
        .IsRequired();
      // CreationUserId is a plain required column. This configuration declares no relationship to
      // a user entity and no unique index on the library pair.
      this.Property(p => p.CreationUserId)
        .HasColumnName("CreationUserId")
        .IsRequired();
    }
  }
}
