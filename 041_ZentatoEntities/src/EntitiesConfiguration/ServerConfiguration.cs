using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  /// <summary>
  /// Configures the model conditions for this entity
  /// </summary>
  public class ServerConfiguration : EntityTypeConfiguration<Server>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ServerConfiguration"/> class.
    /// </summary>
    public ServerConfiguration()
    {
      this.ToTable("Servers");
      //propiedade de chave

      this.HasKey(s => s.ServerId);
      //restrições
      this.Property(s => s.Name).HasMaxLength(50).IsRequired();
      // Uri allows at most 100 characters; the storage fields allow 50 each.
      this.Property(s => s.Uri).HasMaxLength(100).IsRequired();
      this.Property(s => s.StorageFiles).HasMaxLength(50).IsRequired();
      this.Property(s => s.StorageList).HasMaxLength(50).IsRequired();
      // The PriorityID property is stored in the column "Priority".
      this.Property(s => s.PriorityID).HasColumnName("Priority").IsRequired();
    }
  }
}
