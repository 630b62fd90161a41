/*
 * Maps an XML element whose text content becomes Name and whose AllowedComponents attribute is
 * kept as an unparsed string.
 */
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class Extension
    {
        #region Properties

        [XmlText]
        public string Name { get; set; }

        [XmlAttribute("AllowedComponents")]
        public string AllowedComponents { get; set; }
        #endregion
    }
}
