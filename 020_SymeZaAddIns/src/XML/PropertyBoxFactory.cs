/*
 * Works like FieldBoxFactory for properties: it returns null when neither XML attribute is
 * present. Instancia is called for both attributes even when only one of them is present.
 */
using System.Reflection;

namespace SymeZa.AddIns.XML
{
	/// <summary>
	/// Summary description for PropertyBoxFactory.
	/// </summary>
	public class PropertyBoxFactory
	{
		public PropertyBoxFactory()
		{
		}

		public PropertyBox Fabricar(PropertyInfo propertyInfo)
		{
			if(!XMLAtributoStringAttribute.TemInstancia(propertyInfo) && !XMLAtributoArrayStringAttribute.TemInstancia(propertyInfo))
			{
				return null;
			}

			PropertyBox box = new PropertyBox();
			box.PropertyInfo = propertyInfo;
			box.XMLAtributoString = XMLAtributoStringAttribute.Instancia(propertyInfo);
			box.XMLAtributoArrayString = XMLAtributoArrayStringAttribute.Instancia(propertyInfo);
            
			return box;
		}
	}
}
