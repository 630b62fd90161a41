using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{

  /// <summary>
  /// Configures the model conditions for this entity
  /// </summary>
  public class ProfileConfiguration : EntityTypeConfiguration<Profile>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProfileConfiguration"/> class.
    /// </summary>
    public ProfileConfiguration()
    {
      this.ToTable("Profiles");
      this.HasKey(m => m.ProfileId);
      // Column names here start lowercase ("profileID", "profileKey") and must match the existing
      // table.
      this.Property(m => m.ProfileId)
        .HasColumnName("profileID")
        .IsRequired();
      this.Property(m => m.ProfileKey)
        .HasColumnName("profileKey")
        .IsRequired();
      this.Property(m => m.Description)
        .HasColumnName("description")
        .IsRequired();
      // IsInternal is a required column, so every profile must state whether it is internal.
      this.Property(m => m.IsInternal)
        .HasColumnName("isInternal")
        .IsRequired();
    }
  }
}
