/*
 * One key/value pair of a WmiClass, serialized as two XML attributes.
 */
using System.Xml.Serialization;

namespace SelroLin.Hardware.Models
{
    public class WmiProperty
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }

        public WmiProperty()
        {

        }

        public WmiProperty(string key, object value)
        {
            Key = key;
            // Any value is kept as its ToString text, and a null value stays null.
            Value = value != null ? value.ToString() : null;
        }
    }
}
