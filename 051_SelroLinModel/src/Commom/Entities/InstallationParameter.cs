/*
 * Records one copy step from Source to Destination with a Copied flag, all serialized as XML
 * attributes.
 */
using System.Xml.Serialization;


namespace SelroLin.Model.Commom.Entities

{
    public class InstallationParameter

    {

        [XmlAttribute]

        public string Source { get; set; }


        [XmlAttribute]

        public string Destination { get; set; }


        /// <summary>
        /// Written as true or false in the attribute.
        /// </summary>
        [XmlAttribute]

        public bool Copied { get; set; }


        /// <summary>
        /// Needed by XmlSerializer; Copied starts false.
        /// </summary>
        public InstallationParameter() { }


        public InstallationParameter(string source, string destination, bool copied)

        {

            Source = source;

            Destination = destination;

            Copied = copied;

        }


        public void SetCopied(bool copied)

        {

            Copied = copied;

        }

    }

}
