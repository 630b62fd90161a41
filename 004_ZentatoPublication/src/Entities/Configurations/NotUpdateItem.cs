/*
 * File rule from XML: the element text is a name, or "*" for any name, and the attribute gives the
 * path that must match.
 */
using System.Xml.Serialization;

namespace Zentato.Publication.Entities.Configurations
{
    public class NotUpdateItem
    {
        [XmlText]
        public string Name { get; set; }

        [XmlAttribute("RelativePath")]
        public string RelativePath { get; set; }
    }
}
