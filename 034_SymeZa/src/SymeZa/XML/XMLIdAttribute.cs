/*
 * Carries a name that replaces the type or property name in serialized nodes.
 */
namespace SymeZa.XML
{
    using System;
    
	public class XMLIdAttribute : Attribute
	{
	    private string id;
	
		public XMLIdAttribute(string id) 
		{
			this.id = id;
		}

		public string Id
		{
			get
			{
				return this.id;
			}
		}
	}
}
