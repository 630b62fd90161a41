/*
 * Maps the product hierarchy onto the single Products table for Entity Framework 6. The
 * constructor sets column names, lengths and nullability, and it wires the required and optional
 * lookups. It also uses the ProductGroupId column as a table-per-hierarchy discriminator, so each
 * row is read back as the subtype its value selects. Subtype configurations such as
 * ContractProductConfiguration add their own columns to this same table. ProductComponent rows
 * belong to a product and are deleted with it.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class BaseProductConfiguration : EntityTypeConfiguration<BaseProduct>
    {
        public BaseProductConfiguration()
        {
            ToTable("Products");

            HasKey(e => e.Id);

            // The entity key Id is stored as ProductId, which is also the column name
            // ProductComponent uses to point back at its owning product.
            Property(e => e.Id)
                .HasColumnName("ProductId")
                .IsRequired();

            Property(e => e.BillingBranchErpId)
                .HasColumnName("BillingBranchErpId")
                .IsRequired();

            Property(e => e.Active)
                .HasColumnName("Active")
                .IsRequired();

            Property(e => e.CompanyId)
                .HasColumnName("CompanyId")
                .IsRequired();

            // Strings longer than 30 characters fail Entity Framework validation on SaveChanges
            // before reaching the database, and the same applies to every HasMaxLength below.
            Property(e => e.ErpCode)
                .HasColumnName("ErpCode")
                .HasMaxLength(30)
                .IsOptional();

            Property(e => e.ErpId)
                .HasColumnName("ErpId")
                .IsOptional();

            Property(e => e.FlagshipStoreId)
                .HasColumnName("FlagshipStoreId")
                .IsRequired();

            Property(e => e.HasPrivacyRestriction)
                .HasColumnName("HasPrivacyRestriction")
                .IsRequired();

            Property(e => e.Image)
                .HasColumnName("Image")
                .HasMaxLength(250);

            Property(e => e.ImageThumb)
                .HasColumnName("ThumbImage")
                .HasMaxLength(250);

            Property(e => e.Library)
                .HasColumnName("Library")
                .HasMaxLength(10);

            Property(e => e.Name)
                .HasColumnName("Name")
                .HasMaxLength(200)
                .IsRequired();

            Property(e => e.ShowInStore)
                .HasColumnName("ShowInStore")
                .IsRequired();

            Property(e => e.StoreProductPriority)
                .HasColumnName("StoreProductPriority");

            Property(e => e.TradingWithSubscription)
                .HasColumnName("TradingWithSubscription")
                .IsRequired();

            // The scalar ProductClassification is the foreign key of the required
            // InternalProductClassification navigation configured below, and it is stored under
            // the column name ProductClassificationId.
            Property(e => e.ProductClassification)
                .HasColumnName("ProductClassificationId");

            Property(e => e.ProductEdition)
                .HasColumnName("ProductEdition")
                .IsOptional();

            Property(e => e.ProductCatalog)
                .HasColumnName("ProductCatalog")
                .IsOptional();

            #region Associations

            // WithMany() with no argument leaves the other side without a collection back to
            // products; each lookup below follows the same pattern.
            HasRequired(e => e.InternalProductClassification)
                .WithMany()
                .HasForeignKey(d => d.ProductClassification);

            // The three optional detail links allow a null foreign key, so a product can exist
            // without trade policy, product or technical detail rows; their key columns keep the
            // property names by convention.
            HasOptional(e => e.TradePolicyDetail)
                .WithMany()
                .HasForeignKey(d => d.TradePolicyDetailId);

            HasOptional(e => e.ProductDetail)
                .WithMany()
                .HasForeignKey(d => d.ProductDetailId);

            HasOptional(e => e.TechnicalInformationsDetail)
                .WithMany()
                .HasForeignKey(d => d.TechnicalInformationsDetailId);

            // Department is required, so DepartmentId must reference an existing Departments row.
            HasRequired(e => e.Department)
                .WithMany()
                .HasForeignKey(d => d.DepartmentId);
            #endregion Associations

            #region Product Kind

            // The ProductGroupId value picks the subtype on read and is written on insert. For
            // example, a row with 4 is read as MaintenanceProduct, and saving a new
            // TrainingProduct stores 5. The values do not follow the order of the calls: 5, 6 and
            // 7 go to training, package and general.
            this.Map<LicenseProduct>(m => m.Requires("ProductGroupId").HasValue(1));
            this.Map<ContractProduct>(m => m.Requires("ProductGroupId").HasValue(2));
            this.Map<ImplantationProduct>(m => m.Requires("ProductGroupId").HasValue(3));
            this.Map<MaintenanceProduct>(m => m.Requires("ProductGroupId").HasValue(4));
            this.Map<GeneralProduct>(m => m.Requires("ProductGroupId").HasValue(7));
            this.Map<PackageProduct>(m => m.Requires("ProductGroupId").HasValue(6));
            this.Map<TrainingProduct>(m => m.Requires("ProductGroupId").HasValue(5));

            #endregion

            #region Product Components

            // Deleting a product also deletes the ProductComponents rows whose ProductId points at
            // it, through the cascade set on this relationship.
            this.HasMany(d => d.Components)
                .WithRequired(c => c.Product)
                .HasForeignKey(c => c.ProductId)
                .WillCascadeOnDelete();

            #endregion


            #region Ignored properties

            // Entity Framework 6 does not allow a column used as a discriminator to also be mapped
            // to a property, so ProductGroupId and ProductGroup stay out of the model and are
            // never loaded or saved by it.
            this.Ignore(e => e.ProductGroupId);
            this.Ignore(e => e.ProductGroup);

            #endregion Ingored properties
        }
    }
}
