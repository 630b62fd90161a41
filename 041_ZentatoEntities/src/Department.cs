/*
 * Department record with an id, a name and DepartmentCodeRm; BaseProduct refers to it by
 * DepartmentId.
 */
namespace Zentato.Entities
{
    public class Department
    {
        public int DepartmentId { get; set; }
        public string Name { get; set; }
        public string DepartmentCodeRm { get; set; }
    }
}
