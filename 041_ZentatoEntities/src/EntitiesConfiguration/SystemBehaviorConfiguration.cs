using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{

  /// <summary>
  /// Configures the model conditions for this entity
  /// </summary>
  public class SystemBehaviorConfiguration : EntityTypeConfiguration<SystemBehavior>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="SystemBehaviorConfiguration"/> class.
    /// </summary>
    public SystemBehaviorConfiguration()
    {
      // The SystemBehavior entity is stored in the table "Systems".
      this.ToTable("Systems");
      this.HasKey(m => m.SystemId);
      this.Property(m => m.SystemId)
        .HasColumnName("systemID")
        .IsRequired();
      // Key and description are mandatory columns.
      this.Property(m => m.SystemKey)
        .HasColumnName("systemKey")
        .IsRequired();
      this.Property(m => m.Description)
        .HasColumnName("description")
        .IsRequired();
      // NeedAccount is required, so every system states whether it needs an account.
      this.Property(m => m.NeedAccount)
        .HasColumnName("needAccount")
        .IsRequired();
    }
  }
}
