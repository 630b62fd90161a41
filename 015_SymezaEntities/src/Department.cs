/*
 * Department record holding an integer ID and a name; each is tied to a same-named database column
 * and serialized as a data member.
 */
using System.Runtime.Serialization;
using Symeza.DataAccess.DataAnnotations.Attributes;

namespace Symeza.Entities
{
    [DataContract]
    public class Department
    {
        [DataMember]
        [DataBaseColumnMap("DepartmentID")]
        public int DepartmentID { get; set; }

        [DataMember]
        [DataBaseColumnMap("Name")]
        public string Name { get; set; }

    }
}
