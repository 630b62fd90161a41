/*
 * Task entity with an ID and description; its name clashes with System.Threading.Tasks.Task in
 * files importing both namespaces.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class Task
    {
        #region Public Properties

        [DataMember]
        [DataBaseColumnMap("taskID")]
        public int TaskID { get; set; }

        [DataMember]
        [DataBaseColumnMap("description")]
        public string Description { get; set; }

        #endregion

    }
}
