/*
 * Maps product authorization requests to the ProductAuthorizations table, keyed by
 * AuthorizationId. Each request is tied to a required product and status and carries a request
 * date and a reply date.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class ProductAuthorizationConfiguration : EntityTypeConfiguration<ProductAuthorization>
    {
        public ProductAuthorizationConfiguration()
        {
            this.ToTable("ProductAuthorizations");

            this.HasKey(pa => pa.Id);

            this.Property(pa => pa.Id).HasColumnName("AuthorizationId");

            #region Foreign keys

            // Both links are required, so ProductId and StatusId must reference existing rows; the
            // status rows come from the table mapped by ProductAuthorizationStatusConfiguration.
            this.HasRequired(pa => pa.Product)
                .WithMany()
                .HasForeignKey(pa => pa.ProductId);

            this.HasRequired(pa => pa.Status)
                .WithMany()
                .HasForeignKey(pa => pa.StatusId);

            #endregion

            this.Property(pa => pa.Identification).IsRequired();

            this.Property(pa => pa.RequestorName).IsOptional();

            this.Property(pa => pa.UserId).IsRequired();

            this.Property(pa => pa.RequestDate).IsRequired();

            // ReplyDate is nullable, so a row may be saved without a reply date.
            this.Property(pa => pa.ReplyDate).IsOptional();

            #region Ignore non modeled fields

            // Histories, User and Account are left out of the model: EF neither loads nor saves
            // them, so they keep their default unless other code fills them. UserId stays a plain
            // column with no relationship.
            this.Ignore(pa => pa.Histories);
            this.Ignore(pa => pa.User);
            this.Ignore(pa => pa.Account);

            #endregion
        }
    }
}
