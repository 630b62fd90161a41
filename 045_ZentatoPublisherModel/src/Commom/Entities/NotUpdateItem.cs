using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Commom.Entities
{
    /// <summary>
    /// Item that is not updated; the name is the element text.
    /// </summary>
    public class NotUpdateItem
    {
        #region Properties

        [XmlText]
        public string Name { get; set; }

        /// <summary>
        /// The XML attribute is spelled RelativePath, so renaming the property leaves the file
        /// format unchanged.
        /// </summary>
        [XmlAttribute("RelativePath")]
        public string ReativePath { get; set; }
        #endregion
    }
}
