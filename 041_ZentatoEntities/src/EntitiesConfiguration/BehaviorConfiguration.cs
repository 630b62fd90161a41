/*
 * Maps Behavior to the Behaviors table, whose columns use lower-case names ending in ID, and ties
 * each behavior to a required account, system and profile through their foreign keys.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
    public class BehaviorConfiguration : EntityTypeConfiguration<Behavior>
    {
        public BehaviorConfiguration()
        {
            ToTable("Behaviors");

            HasKey(m => m.BehaviorId);

            Property(m => m.BehaviorId)
                .HasColumnName("behaviorID")
                .IsRequired();

            // UserId is a required plain column; no user navigation is configured here, so this
            // mapping creates no relationship for it.
            Property(m => m.UserId)
                .HasColumnName("userID")
                .IsRequired();

            Property(m => m.AccountId)
                .HasColumnName("accountID")
                .IsRequired();

            Property(m => m.SystemId)
                .HasColumnName("systemID")
                .IsRequired();

            Property(m => m.ProfileId)
                .HasColumnName("profileID")
                .IsRequired();

            #region Associations

            // Each HasRequired makes its foreign key non-nullable, and WithMany() adds no
            // collection on the other side.
            HasRequired(m => m.Account)
                .WithMany()
                .HasForeignKey(m => m.AccountId);

            HasRequired(m => m.System)
                .WithMany()
                .HasForeignKey(m => m.SystemId);

            HasRequired(m => m.Profile)
                .WithMany()
                .HasForeignKey(m => m.ProfileId);

            #endregion
        }
    }
}
