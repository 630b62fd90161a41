/*
 * Maps Log to the Logs table, requiring one LogSource and one LogType per row and linking its
 * LogData rows through LogId.
 */
using System.Data.Entity.ModelConfiguration;
using Zentato.Entities.Enums;

namespace Zentato.Entities.Configuration
{
    public class LogConfiguration : EntityTypeConfiguration<Log>
    {
        public LogConfiguration()
        {
            ToTable("Logs");
            HasKey(e => e.LogId);
            HasRequired(e => e.LogSource).WithMany().HasForeignKey(e => e.LogSourceId);
            HasRequired(e => e.LogType).WithMany().HasForeignKey(e => e.LogTypeId);
            Property(e => e.Date).IsRequired();
            Property(e => e.Message).IsRequired();
            HasMany(e => e.LogDatas).WithRequired(e => e.Log).HasForeignKey(e => e.LogId);
            // eLogSource and eLogType only convert LogSourceId and LogTypeId to enum values, so
            // they have no columns.
            Ignore(e => e.eLogSource);
            Ignore(e => e.eLogType);
        }
    }
}
