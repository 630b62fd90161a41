/*
 * Ignored-extension rule from XML: the element text is the suffix, and the attribute lists exempt
 * component IDs.
 */
using System.Xml.Serialization;

namespace Zentato.Publication.Entities.Configurations
{
    public class Extension
    {
        [XmlText]
        public string Name { get; set; }

        [XmlAttribute("AllowedComponents")]
        public string AllowedComponents { get; set; }
    }
}
