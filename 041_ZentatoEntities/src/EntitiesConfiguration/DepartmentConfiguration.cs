/*
 * Maps Department to the Departments table keyed on DepartmentID; BaseProductConfiguration makes
 * every product require one of these rows.
 */
namespace Zentato.Entities.EntitiesConfiguration
{
    using System.Data.Entity.ModelConfiguration;

    public class DepartmentConfiguration : EntityTypeConfiguration<Department>
    {
        public DepartmentConfiguration()
        {
            ToTable("Departments");

            HasKey(e => e.DepartmentId);

            Property(e => e.DepartmentId)
                .HasColumnName("DepartmentID");

            // Name is required and limited to 20 characters, while the optional code allows up to
            // 40 characters and is stored as DepartmentCodeRM.
            Property(e => e.Name)
                .IsRequired()
                .HasMaxLength(20);

            Property(e => e.DepartmentCodeRm)
                .HasColumnName("DepartmentCodeRM")
                .IsOptional()
                .HasMaxLength(40);
        }
    }
}
