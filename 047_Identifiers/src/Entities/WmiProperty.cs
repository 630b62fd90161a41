/*
 * One WMI property: its name and its value as text, both written as XML attributes.
 */
using System.Xml.Serialization;

namespace Identifiers.Entities
{
    public class WmiProperty
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
