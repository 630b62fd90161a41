/*
 * One directory entry: the element text becomes Name, and the ComponentType attribute is kept as a
 * raw string.
 */
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class IgnoredDirectories
    {
        [XmlText]
        public string Name { get; set; }

        [XmlAttribute("ComponentType")]
        public string ComponentType { get; set; }
    }
}
