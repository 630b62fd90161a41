/*
 * XML-serializable set of publishing restrictions mapped to a Constrains root element: ignored
 * items, a list of files that are not updated and a string of invalid characters.
 */
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Products.Entities;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom.Entities
{
    [XmlRoot("Constrains")]
    public class PublisherFileConstrains
    {
        public IgnoredItems IgnoredItems { get; set; }

        /// <summary>
        /// Maps to a NotUpdateList element whose File children each become a NotUpdateItem.
        /// </summary>
        [XmlArray("NotUpdateList"), XmlArrayItem("File", typeof(NotUpdateItem))]
        public List<NotUpdateItem> NotUpdateList { get; set; }

        public string InvalidCharacters { get; set; }

        public PublisherFileConstrains() { }
    }
}
