/*
 * Maps LogType to the LogTypes table keyed by LogTypeId, with a required Description. Each Log row
 * must reference one.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.Configuration
{
    public class LogTypeConfigurations : EntityTypeConfiguration<LogType>
    {
        public LogTypeConfigurations()
        {
            ToTable("LogTypes");
            HasKey(e => e.LogTypeId);
            Property(e => e.Description).IsRequired();
        }
    }
}
