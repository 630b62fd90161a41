/*
 * One file entry in a component's control list, with each property mapped to an XML attribute so
 * the list can be saved and reloaded.
 */
using System.Xml.Serialization;

namespace Zentato.Publication.Entities
{
    public class ComponentFile
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }
        [XmlAttribute("ZippedName")]
        public string ZippedName { get; set; }
        /// <summary>
        /// The attribute name matches the property spelling, so saved lists must use "Lenght" as
        /// written.
        /// </summary>
        [XmlAttribute("Lenght")]
        public string Lenght { get; set; }
        [XmlAttribute("RelativePath")]
        public string RelativePath { get; set; }
        [XmlAttribute("MD5")]
        public string MD5 { get; set; }
        [XmlAttribute("Uploaded")]
        public bool Uploaded { get; set; }
        [XmlAttribute("FileIsToUpdate")]
        public bool FileIsToUpdate { get; set; }
    }
}
