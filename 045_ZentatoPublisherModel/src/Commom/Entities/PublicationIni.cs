/*
 * XML-serializable settings for one publication: identity values, a target path, ignore and
 * duplicate lists, and a content key and date. Each scalar property becomes an element named after
 * itself, and each list is wrapped in a container element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class PublicationIni
    {

        #region Properties

        [XmlElement]
        public string SerialNumber { get; set; }

        [XmlElement]
        public string LibraryId { get; set; }

        /// <summary>
        /// Non-nullable, so a missing element leaves 0.
        /// </summary>
        [XmlElement]
        public int ComponentId { get; set; }

        /// <summary>
        /// Nullable, so an absent element stays null.
        /// </summary>
        [XmlElement]
        public int? ProductId { get; set; }

        [XmlElement]
        public string PublicationPath { get; set; }

        /// <summary>
        /// Plain strings, each written as its own IgnoredDirectory element.
        /// </summary>
        [XmlArrayItem("IgnoredDirectory", typeof(string))]
        [XmlArray("IgnoredDirectories")]
        public List<string> IgnoredDirectories { get; set; }

        [XmlArrayItem("IgnoredItem", typeof(IgnoredItem))]
        [XmlArray("IgnoredItems")]
        public List<IgnoredItem> IgnoredItems { get; set; }

        [XmlArrayItem("DuplicatedItem", typeof(DuplicatedItem))]
        [XmlArray("DuplicatedItems")]
        public List<DuplicatedItem> DuplicatedItems { get; set; }

        [XmlElement]
        public string PublicationContentKey { get; set; }

        [XmlElement]
        public string PublicationDate { get; set; }

        #endregion
    }
}
