/*
 * File entry of a component update, serialized as the XML attributes Name, RelativePath and MD5.
 */
using System.IO;
using System.Xml.Serialization;

namespace SelroLin.Model.Updates.Entities
{
    public class UpdateComponentFile
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }
        [XmlAttribute("RelativePath")]
        public string RelativePath { get; set; }
        [XmlAttribute("MD5")]
        public string MD5 { get; set; }
        /// <summary>
        /// Not serialized. It stays null until SetRelativePath runs and is not refreshed when Name
        /// or RelativePath change later.
        /// </summary>
        [XmlIgnore]
        public string RelativeFilePath { get; set; }

        public UpdateComponentFile() {  }

        public UpdateComponentFile(string md5, string name, string relativePath)
        {
            this.MD5 = md5;
            this.Name = name;
            this.RelativePath = relativePath;
        }

        /// <summary>
        /// Combines the two values on every call, e.g. bin and a.dll give a.dll under bin, joined
        /// with the platform's separator.
        /// </summary>
        public string GetRelativePath()
        {
            return Path.Combine(RelativePath, Name);
        }
        public void SetRelativePath()
        {
            RelativeFilePath = Path.Combine(RelativePath, Name);
        }
    }
}
