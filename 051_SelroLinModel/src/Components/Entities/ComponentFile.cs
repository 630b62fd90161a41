/*
 * Describes one file of a component as XML attributes, with a helper that joins RelativePath and
 * Name into a path.
 */
using System.IO;




using System.Xml.Serialization;


namespace SelroLin.Model.Components.Entities

{
    public class ComponentFile

    {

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

        [XmlAttribute("Uploaded")]

        public bool Uploaded { get; set; }

        [XmlAttribute("FileIsToUpdate")]

        public bool FileIsToUpdate { get; set; }

        /// <summary>
        /// Not serialized, so after reading XML it stays null until SetRelativePath fills it.
        /// </summary>
        [XmlIgnore]

        public string RelativeFilePath { get; set; }

        /// <summary>
        /// Path.Combine joins the two parts, so "bin" and "a.dll" give bin\a.dll on Windows; a null
        /// part makes it throw.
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
