/*
 * A function with a string ID, readable from a column named ID or functionID, and a description.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Function
    {
        public Function()
        {
        }

        [DataMember, DataBaseColumnMap("ID"), DataBaseColumnMap("functionID")]
        public string functionID { get; set; }

        [DataBaseColumnMap("Description"), DataMember]
        public string Description { get; set; }
    }
}
