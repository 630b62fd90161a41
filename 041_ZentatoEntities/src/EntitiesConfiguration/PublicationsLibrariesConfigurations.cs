/*
 * Maps PublicationLibrary to PublicationsLibraries. Name, Revision and Version are required, and
 * each row is linked to one Publication via PublicationId.
 */
using Zentato.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  /// <summary>
  /// PublicationsLibrariesConfigurations class
  /// </summary>
  public class PublicationsLibrariesConfigurations : EntityTypeConfiguration<PublicationLibrary>
  {
    public PublicationsLibrariesConfigurations()
    {
      ToTable("PublicationsLibraries");
      HasKey(e => e.PublicationLibraryId);
      Property(e => e.Name).IsRequired();
      Property(e => e.Revision).IsRequired();
      Property(e => e.Version).IsRequired();

      // WithMany() with no argument means Publication has no libraries collection in this mapping.
      this
      .HasRequired(c => c.Publication)
      .WithMany()
      .HasForeignKey(p => p.PublicationId);
    }
  }
}
