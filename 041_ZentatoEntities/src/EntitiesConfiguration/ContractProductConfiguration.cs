/*
 * Adds the two contract-only columns for the product subtype. No ToTable is given, so under the
 * ProductGroupId discriminator in BaseProductConfiguration they live in the Products table and are
 * used by rows whose ProductGroupId is 2.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class ContractProductConfiguration : EntityTypeConfiguration<ContractProduct>
    {
        public ContractProductConfiguration()
        {
            this.Property(e => e.ChargeRenewalPenalty).HasColumnName("ChargeRenewalPenalty");
            this.Property(e => e.ContractTypeId).HasColumnName("ContractTypeId");
        }
    }
}
