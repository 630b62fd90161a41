/*
 * Root of the constraints XML, an element named Constrains, holding the ignore rules, the files
 * never to update, and a string of invalid characters.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zentato.Publication.Entities.Configurations
{
    [XmlRoot("Constrains")]
    public class PublisherFileConstrains
    {
        public IgnoredItems IgnoredItems { get; set; }

        [XmlArrayItem("File", typeof(NotUpdateItem))]
        [XmlArray("NotUpdateList")]
        public List<NotUpdateItem> NotUpdateList { get; set; }
        public string InvalidCharacters { get; set; }
    }
}
