/*
 * Maps HardwareInformation to the HardwareInformation table with the Entity Framework fluent API,
 * setting its key, required columns, maximum lengths and column types.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

namespace Zentato.Entities.Configuration
{
    public class HardwareInformationConfiguration : EntityTypeConfiguration<HardwareInformation>
    {
        public HardwareInformationConfiguration()
        {
            ToTable("HardwareInformation");
            HasKey(h => h.HardwareInformationId);
            Property(h => h.SerialNumber).IsRequired().HasMaxLength(8);
            Property(h => h.ProductCode).IsRequired().HasMaxLength(10);
            // Computed means the database fills MachineIdentifier, and Entity Framework reads the
            // value back after saving instead of writing it.
            Property(h => h.MachineIdentifier).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Computed);
            Property(h => h.XmlContent).IsRequired().HasColumnType("xml");
            // XElementContent only parses and re-serializes XmlContent, so it gets no column of
            // its own.
            Ignore(h => h.XElementContent);
            Property(h => h.Login).IsOptional().HasMaxLength(50);
            Property(h => h.CreationDate).IsOptional();
        }
    }
}
