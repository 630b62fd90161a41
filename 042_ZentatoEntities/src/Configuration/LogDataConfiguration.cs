/*
 * Maps LogData to the LogData table, tying each row to one Log and one LogDataType by foreign key.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.Configuration
{
    public class LogDataConfiguration : EntityTypeConfiguration<LogData>
    {
        public LogDataConfiguration()
        {
            ToTable("LogData");
            HasKey(e => e.LogDataId);
            HasRequired(e => e.Log).WithMany().HasForeignKey(e => e.LogId);
            HasRequired(e => e.LogDataType).WithMany().HasForeignKey(e => e.LogDataTypeId);
            // Value may be null, and no maximum length is set for it.
            Property(e => e.Value).IsOptional();
        }
    }
}
