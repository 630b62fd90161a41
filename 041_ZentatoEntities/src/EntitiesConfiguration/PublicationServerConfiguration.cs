using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{

  /// <summary>
  /// Configures the model conditions for this entity
  /// </summary>
  public class PublicationServerConfiguration : EntityTypeConfiguration<PublicationServer>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="PublicationServerConfiguration"/> class.
    /// </summary>
    public PublicationServerConfiguration()
    {
      this.ToTable("PublicationsServers");
      //propriedades de chave
      this.HasKey(m => new {m.PublicationId, m.ServerId});
      // Both key parts come from the related rows, so the database must not generate them.
      this.Property(m => m.PublicationId).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
      this.Property(m => m.ServerId).HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
      // SyncDate is required, so a link cannot be saved without a sync time.
      this.Property(m => m.SyncDate).IsRequired();

      //configure many to one from PublicationServer to Publication
      this
        .HasRequired(m => m.Publication)
        .WithMany(m => m.PublicationsServers)
        .HasForeignKey(m => m.PublicationId);

      //configure many to one from PublicationServer to Server
      this
        .HasRequired(m => m.Server)
        .WithMany(m => m.PublicationsServers)
        .HasForeignKey(m => m.ServerId);
    }
  }
}
