/*
 * Maps PublicationsComponentsCompatibilities with CompatibilityId as the key. Each row belongs to
 * one required Publication and may also point to a compatible component, a component type, both or
 * neither. CompatibilityVersion is required.
 */
using Zentato.Entities;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  /// <summary>
  /// Configuration of the PublicationsComponentsCompatibilities
  /// </summary>
  public class PublicationsComponentsCompatibilitiesConfiguration : EntityTypeConfiguration<PublicationsComponentsCompatibilities>
  {
    public PublicationsComponentsCompatibilitiesConfiguration()
    {
      ToTable("PublicationsComponentsCompatibilities");

      this.HasKey(e => e.CompatibilityId);

      this
          .HasRequired(c => c.Publication)
          .WithMany()
          .HasForeignKey(p => p.PublicationId);

      // Cascade is switched off, so the database key does not remove compatibility rows when a
      // component or component type is deleted.
      this
        .HasOptional(c => c.Component)
        .WithMany()
        .HasForeignKey(c => c.CompatibleComponentId)
        .WillCascadeOnDelete(false);

      this.HasOptional(c => c.ComponentType)
        .WithMany()
        .HasForeignKey(c => c.CompatibleComponentTypeId)
        .WillCascadeOnDelete(false);

      this.Property(e => e.CompatibilityVersion).IsRequired();
    }
  }
}
