/*
 * Describes a field for XML mapping. It returns null unless the field carries an XMLAtributoString
 * or XMLAtributoArrayString attribute. Otherwise it returns a FieldBox with the FieldInfo and each
 * attribute that is present; an absent attribute's slot is left unset.
 */
using System.Reflection;
using SymeZa.AddIns.XML;

namespace SymeZa.AddIns.XML
{
	/// <summary>
	/// Summary description for FieldBoxFactory.
	/// </summary>
	public class FieldBoxFactory
	{
		public FieldBoxFactory()
		{
		}

		public FieldBox Fabricar(FieldInfo fieldInfo)
		{
			bool temXmlAtributoString = XMLAtributoStringAttribute.TemInstancia(fieldInfo);
			bool temXmlAtributoArrayString = XMLAtributoArrayStringAttribute.TemInstancia(fieldInfo);

			if(!temXmlAtributoString && !temXmlAtributoArrayString)
			{
				return null;
			}
			FieldBox box = new FieldBox();
			box.FieldInfo = fieldInfo;

			if(temXmlAtributoString)
			{
				box.XMLAtributoString = XMLAtributoStringAttribute.Instancia( fieldInfo);
			}
			if(temXmlAtributoArrayString)
			{
				box.XMLAtributoArrayString = XMLAtributoArrayStringAttribute.Instancia(fieldInfo);
			}

			return box;
		}
	}
}
