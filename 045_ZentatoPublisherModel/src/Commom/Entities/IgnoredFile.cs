/*
 * Same XML shape as the directory entry, but for a file: the text is Name and the attribute is
 * ComponentType.
 */
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class IgnoredFile
    {
         [XmlText]
        public string Name {get;set;}

        [XmlAttribute("ComponentType")]
        public string ComponentType {get;set;}
    }
}
