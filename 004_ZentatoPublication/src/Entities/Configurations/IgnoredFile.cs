/*
 * Ignored-file rule from XML: the element text is a name suffix, and the optional attribute limits
 * it to one component type.
 */
using System.Xml.Serialization;

namespace Zentato.Publication.Entities.Configurations
{
    public class IgnoredFile
    {
        [XmlText]
        public string Name { get; set; }

        [XmlAttribute("ComponentType")]
        public string ComponentType { get; set; }
    }
}
