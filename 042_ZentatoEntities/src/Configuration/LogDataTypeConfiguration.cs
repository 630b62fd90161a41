/*
 * Maps LogDataType to the LogDataTypes table with LogDataTypeId as key and a required Description.
 * LogData rows reference it.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.Configuration
{
    public class LogDataTypeConfiguration : EntityTypeConfiguration<LogDataType>
    {
        public LogDataTypeConfiguration()
        {
            ToTable("LogDataTypes");
            HasKey(e => e.LogDataTypeId);
            Property(e => e.Description).IsRequired();
        }
    }
}
