/*
 * Holds the value the deserializer assigns to a simple, object or color property when its
 * attribute or child node is missing.
 */
namespace SymeZa.XML
{
    using System;
    
	public class XMLValorDefaultAttribute : Attribute
	{
	    private object valorDefault;
	
		public XMLValorDefaultAttribute(object valorDefault) 
		{
			this.valorDefault = valorDefault;
		}

		public object ValorDefault
		{
			get
			{
				return this.valorDefault;
			}
		}
	}
}
