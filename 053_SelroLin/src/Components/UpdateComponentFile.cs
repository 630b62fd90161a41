/*
 * Describes one file of an update by name, relative folder and MD5 text, all read from XML
 * attributes.
 */
using System.IO;
using System.Xml.Serialization;

namespace SelroLin.Components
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
            /// Joins folder and name with Path.Combine, so RelativePath "bin" and Name "a.dll" give
            /// "bin\a.dll" on Windows.
            /// </summary>
            [XmlIgnore]
            public string RelativeFilePath
            {
                get
                {
                    return Path.Combine(RelativePath, Name);
                }
            }
        }
}
