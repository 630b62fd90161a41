/*
 * An ignored entry described only by attributes, Name and RelativePath, with no element text.
 */
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class IgnoredItem
    {
        #region Properties

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("RelativePath")]
        public string RelativePath { get; set; }
        #endregion
    }
}
