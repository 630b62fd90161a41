/*
 * Maps the history entries of product authorizations to the ProductAuthorizationsHistory table,
 * keyed by AuthorizationHistoryId.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class ProductAuthorizationHistoryConfiguration : EntityTypeConfiguration<ProductAuthorizationHistory>
    {
        public ProductAuthorizationHistoryConfiguration()
        {
            this.ToTable("ProductAuthorizationsHistory");

            this.HasKey(pah => pah.Id);

            this.Property(pah => pah.Id).HasColumnName("AuthorizationHistoryId");

            // AuthorizationId, AccountId, UserId and StatusId are required plain columns. No
            // relationships are configured and the navigations below are ignored, so this mapping
            // does not tie them to existing rows.
            this.Property(pah => pah.AuthorizationId).IsRequired();

            this.Property(pah => pah.AccountId).IsRequired();

            this.Property(pah => pah.UserId).IsRequired();

            this.Property(pah => pah.StatusId).IsRequired();

            this.Property(pah => pah.Date).IsRequired();

            #region Ignore non modeled fields

            // Ignored members are never filled by queries or written on save.
            this.Ignore(pah => pah.Account);
            this.Ignore(pah => pah.User);
            this.Ignore(pah => pah.Status);

            #endregion
        }
    }
}
