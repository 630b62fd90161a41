/*
 * One file entry in a component file list, written entirely as XML attributes. Lenght holds the
 * file length as a string, and Uploaded and FileIsToUpdate serialize as true or false.
 */
using System.Xml.Serialization;

namespace Zentato.Publisher.Model.Components.Entities
{
    public class ComponentFile
    {
        #region Properties


        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("ZippedName")]
        public string ZippedName { get; set; }

        [XmlAttribute("Lenght")]
        public string Lenght { get; set; }

        [XmlAttribute("RelativePath")]
        public string RelativePath { get; set; }
        [XmlAttribute("MD5")]
        public string MD5 { get; set; }

        /// <summary>
        /// Read and written as an XML boolean, so on reading the values true, false, 1 and 0 are
        /// all accepted.
        /// </summary>
        [XmlAttribute("Uploaded")]
        public bool Uploaded { get; set; }

        [XmlAttribute("FileIsToUpdate")]
        public bool FileIsToUpdate { get; set; }
        #endregion
    }
}
