/*
 * Holds a PropertyInfo together with the XML mapping attributes found on it, as filled by
 * PropertyBoxFactory, which may leave one of the two attributes empty.
 */
using System.Reflection;

namespace SymeZa.AddIns.XML
{
	/// <summary>
	/// Summary description for PropertyBox.
	/// </summary>
	public class PropertyBox
	{
		PropertyInfo m_propertyInfo;
		XMLAtributoStringAttribute m_xmlAtributoString;
		XMLAtributoArrayStringAttribute m_xmlAtributoArrayString;

		public PropertyBox()
		{
		}

		public PropertyInfo PropertyInfo
		{
			get
			{
				return m_propertyInfo;
			}
			set
			{
				m_propertyInfo = value;
			}
		}

		public XMLAtributoStringAttribute XMLAtributoString
		{
			get
			{
				return m_xmlAtributoString;
			}
			set
			{
				m_xmlAtributoString = value;
			}
		}

		public XMLAtributoArrayStringAttribute XMLAtributoArrayString
		{
			get
			{
				return m_xmlAtributoArrayString;
			}
			set
			{
				m_xmlAtributoArrayString = value;
			}
		}
	}
}
