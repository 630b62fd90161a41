/*
 * A file reference made of a name and a relative path, both mapped from columns of the same names,
 * with no ID field.
 */
using Symeza.DataAccess.DataAnnotations.Attributes;
using System.Runtime.Serialization;

namespace Symeza.Entities
{
    [DataContract]
    public class InteractionFile
    {
        public InteractionFile()
        {
        }
        
        [DataMember, DataBaseColumnMap("FileName")]
        public string FileName { get; set; }

        [DataBaseColumnMap("RelativePath"), DataMember]
        public string RelativePath { get; set; }
    }
}
