using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{

  /// <summary>
  /// Configures the model conditions for this entity
  /// </summary>
  public class StateConfiguration : EntityTypeConfiguration<State>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="StateConfiguration"/> class.
    /// </summary>
    public StateConfiguration()
    {
      this.ToTable("States");
      //propiedade de chave

      this.HasKey(s => s.StateId);
      //restrições
      this.Property(s => s.StateId).HasColumnName("StateID").IsRequired();
      // StateCode is limited to 3 characters and is required.
      this.Property(s => s.StateCode).HasMaxLength(3).IsRequired();
      this.Property(s => s.Name).HasMaxLength(60).IsRequired();
      // Every state must reference an existing country through CountryID; countries do not list
      // their states.
      this.Property(s => s.CountryId).HasColumnName("CountryID").IsRequired();

      //configure many to one from state to country
      this
        .HasRequired(s => s.Country)
        .WithMany()
        .HasForeignKey(s => s.CountryId);
    }
  }
}
