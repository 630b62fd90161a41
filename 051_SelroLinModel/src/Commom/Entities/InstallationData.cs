/*
 * Holds the two source paths and the copy list of an installation, in a shape that XmlSerializer
 * writes as attributes plus a Parameters element.
 */
using SelroLin.Model.Commom.Enums;

using System.Collections.Generic;

using System.Xml.Serialization;


namespace SelroLin.Model.Commom.Entities

{

    public class InstallationData

    {

        [XmlAttribute]

        public string ZentatoSource { get; set; }


        [XmlAttribute]

        public string SystemSource { get; set; }


        /// <summary>
        /// Each entry is written as a Copy element inside Parameters; both constructors leave the
        /// list null.
        /// </summary>
        [XmlArrayItem("Copy", typeof(InstallationParameter))]

        [XmlArray("Parameters")]

        public List<InstallationParameter> Parameters { get; set; }


        public InstallationData() { }


        public InstallationData(string zentatoSource, string systemSource)

        {

            ZentatoSource = zentatoSource;

            SystemSource = systemSource;

        }

    }

}
