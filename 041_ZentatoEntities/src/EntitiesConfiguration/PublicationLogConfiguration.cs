/*
 * Maps PublicationLog to PublicationsLogs. UserName and Description get only a column name, with
 * no required or length rule.
 */
using Zentato.Entities.Enums;
using System.Data.Entity.ModelConfiguration;

namespace Zentato.Entities.EntitiesConfiguration
{
  /// <summary>
  /// Configuration of the PublicationLog
  /// </summary>
  public class PublicationLogConfiguration : EntityTypeConfiguration<PublicationLog>
  {
    public PublicationLogConfiguration()
    {
      ToTable("PublicationsLogs");
      HasKey(e => e.PublicationLogId);
      Property(e => e.PublicationLogId).HasColumnName("PublicationLogId").IsRequired();
      Property(e => e.CreationDate).HasColumnName("CreationDate").IsRequired();
      Property(e => e.UserName).HasColumnName("UserName");
      // LogType fills the column named Type. The Type property itself is ignored below, so it has
      // no column and is never loaded or saved by EF.
      Property(e => e.LogType).HasColumnName("Type").IsRequired();
      Property(e => e.Description).HasColumnName("Description");

      Ignore(e => e.Type);
    }
  }
}
