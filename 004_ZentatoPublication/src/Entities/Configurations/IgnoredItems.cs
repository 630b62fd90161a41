/*
 * Groups the three ignore rule lists of the constraints XML, with each list wrapped in its own
 * element and one child element per rule.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zentato.Publication.Entities.Configurations
{
    public class IgnoredItems
    {
        [XmlArrayItem("Extension", typeof(Extension))]
        [XmlArray("Extensions")]
        public List<Extension> Extensions { get; set; }

        [XmlArrayItem("File", typeof(IgnoredFile))]
        [XmlArray("Files")]
        public List<IgnoredFile> Files { get; set; }

        [XmlArrayItem("Directory", typeof(IgnoredDirectories))]
        [XmlArray("Directories")]
        public List<IgnoredDirectories> Directories { get; set; }
    }
}
