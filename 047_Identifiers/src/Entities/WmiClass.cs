/*
 * One WMI object in serializable form: the class name it reports and its properties as name/value
 * string pairs.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Identifiers.Entities
{
    public class WmiClass
    {
        public string ClassName { get; set; }

        [XmlArray("Properties")]
        [XmlArrayItem("Property")]
        public List<WmiProperty> WmiProperties { get; set; }
    }
}
