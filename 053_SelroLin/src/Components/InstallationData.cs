/*
 * Describes an installation as two source paths held as attributes and a list of copy steps. The
 * list is serialized as a Parameters element holding one Copy element per InstallationParameter.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Symeza.DataAccess.Infrastructure;

namespace SelroLin.Components
{
    public class InstallationData
    {
        [XmlAttribute]
        public String ZentatoSource { get; set; }

        [XmlAttribute]
        public String SystemSource { get; set; }

        [XmlArrayItem("Copy", typeof(InstallationParameter))]
        [XmlArray("Parameters")]
        public List<InstallationParameter> Parameters { get; set; }
    }
}
