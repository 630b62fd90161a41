/*
 * Groups three ignore lists, each wrapped in its own container element such as Extensions holding
 * Extension items. Nothing in the class initialises the lists, so they start null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class IgnoredItems
    {
        /// <summary>
        /// Each item is read and written with Extension's shape: text for the name and an
        /// AllowedComponents attribute.
        /// </summary>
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
