/*
 * Maps LogSource to the LogSources table keyed by LogSourceId, with a required ApplicationName.
 * Each Log row must reference one of these rows.
 */
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.Configuration
{
    public class LogSourceConfiguration : EntityTypeConfiguration<LogSource>
    {
        public LogSourceConfiguration()
        {
            ToTable("LogSources");
            HasKey(e => e.LogSourceId);
            Property(e => e.ApplicationName).IsRequired();
        }
    }
}
