/*
 * One copy step for InstallationData, with Source, Dest and a Copied flag, all serialized as XML
 * attributes; Copied starts as false.
 */
using Symeza.DataAccess.Infrastructure;
using System;
using System.Xml.Serialization;

namespace SelroLin.Components
{
    public class InstallationParameter
    {
        [XmlAttribute]
        public String Source { get; set; }

        [XmlAttribute]
        public String Dest { get; set; }

        [XmlAttribute]
        public Boolean Copied { get; set; }
    }
}
