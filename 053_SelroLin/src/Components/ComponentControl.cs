/*
 * Holds one component record for XML serialization, with each stored value written as an
 * attribute. The nullable Date stays out of the XML and travels through the UpdateDate string
 * instead. ListName is a computed key that is never serialized; it joins the library id to the
 * component id only for the library, material and texture component types.
 */
using Zentato.Entities.Enums;
using System;
using System.Xml.Serialization;

namespace SelroLin.Components
{
    public class ComponentControl
    {
        private Int32 _publicationId;

        private Int32 _componentId;
        
        private String _libraryId;
        
        private String _componentType;
        
        private String _componentName;
        
        private String _version;

        /// <summary>
        /// Null means no date is known, and UpdateDate then serializes as an empty string.
        /// </summary>
        private DateTime? _date;        
        
        [XmlAttribute]
        public Int32 PublicationId
        {
            get { return _publicationId; }
            set { _publicationId = value; }
        }

        [XmlAttribute]
        public Int32 ComponentId
        {
            get { return _componentId; }
            set { _componentId = value; }
        }

        [XmlAttribute]
        public String LibraryId
        {
            get { return _libraryId; }
            set { _libraryId = value; }
        }

        [XmlAttribute]
        public String ComponentType
        {
            get { return _componentType; }
            set { _componentType = value; }
        }

        /// <summary>
        /// Derives a key from the fields. With LibraryId "lib" and ComponentId 42, it returns
        /// "lib_42" when ComponentType equals the name of Library, Material or Texture. It returns
        /// just "42" when the type is anything else or when LibraryId is null or empty. The type
        /// comparison against the enum names is case-sensitive.
        /// </summary>
        [XmlIgnore]
        public String ListName
        {
            get
            {
                if (!String.IsNullOrEmpty(_libraryId))
                {
                    if (_componentType.Equals(eComponentType.Library.ToString()) || 
                        (_componentType.Equals(eComponentType.Material.ToString()) ||
                        _componentType.Equals(eComponentType.Texture.ToString())))
                    {
                        return _libraryId + "_" + _componentId.ToString();
                    }
                }

                return _componentId.ToString();
            }
        }

        [XmlAttribute]
        public String ComponentName
        {
            get { return _componentName; }
            set { _componentName = value; }
        }

        [XmlAttribute]
        public String Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [XmlIgnore]
        public DateTime? Date
        {
            get { return _date; }
            set { _date = value; }
        }

        /// <summary>
        /// Formats with DateTime.ToString and parses with DateTime.Parse, both using the current
        /// culture, so the text reads back correctly only under a compatible date format.
        /// </summary>
        [XmlAttribute]
        public String UpdateDate
        {
            get
            {
                if (!Date.HasValue) { return String.Empty; }

                return Date.Value.ToString();
            }
            set
            {
                // Empty input and text that DateTime.Parse rejects are both ignored. The previous
                // date is kept rather than cleared.
                if (!String.IsNullOrEmpty(value))
                {
                    try
                    {
                        _date = DateTime.Parse(value);
                    }
                    catch { }
                }
            }
        }
    }
}
