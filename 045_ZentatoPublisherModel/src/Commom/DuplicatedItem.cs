/*
 * XML shape of one duplicated entry: Name and RelativePath are both written as attributes, so the
 * element carries no text content.
 */
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom
{
    public class DuplicatedItem
    {
        #region Properties

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("RelativePath")]
        public string RelativePath { get; set; }
        #endregion
    }
}
