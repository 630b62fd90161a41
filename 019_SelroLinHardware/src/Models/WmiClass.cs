/*
 * XML-serializable description of a WMI class: its name plus key/value properties, written as a
 * Properties element holding Property items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelroLin.Hardware.Models
{
    public sealed class WmiClass
    {
        public string ClassName { get; set; }

        [XmlArray("Properties"), XmlArrayItem("Property")]
        public List<WmiProperty> WmiProperties { get; set; }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances when reading XML.
        /// </summary>
        public WmiClass()
        {

        }

        public WmiClass(string className, List<WmiProperty> wmiProperties)
        {
            ClassName = className;
            WmiProperties = wmiProperties;
        }
    }
}
