/*
 * Maps the hardware information entity to its table with Entity Framework's fluent configuration,
 * setting its key, which columns are required, and an xml column type.
 */
using System.Data.Entity.ModelConfiguration;
using System.Linq.Expressions;

namespace Zentato.Entities.Configurations
{
    public class HardwareInformationConfiguration : EntityTypeConfiguration<HardwareInformation>
    {
        public HardwareInformationConfiguration()
        {
            ToTable("HardwareInformation");

            HasKey(e => e.HardwareInformationId);

            Property(e => e.Login).IsOptional();

            Property(e => e.ProductCode).IsRequired();

            Property(e => e.SerialNumber).IsOptional();

            // The XML content is required and stored in a database xml column.
            Property(e => e.XmlContent).IsRequired().HasColumnType("xml");

            // The wrapper property gets no column.
            Ignore(e => e.XmlValueWrapper);
        }
    }
}
