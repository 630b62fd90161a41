/*
 * Builds the PropertiesOptions element that stores a template's chosen lister property options.
 * Serialize walks the list in order and picks one writer per concrete option type by runtime type
 * test, adding one child per option. Simple options store the enum member name, attribute and
 * reference options store one ID, extra-information options store three IDs, and margin options
 * become an empty named element. Options of any other type are skipped without error, and a null
 * list yields null.
 */
using System;
using System.Collections.Generic;

using SymeZa.Registro;
using SymeZa.XML;

namespace SymeZa.Explorador.Lister.Base.Serializers
{
	public class PropertiesOptionsCollectionSerializer
	{
		public const string PROPERTIESOPTIONS = "PropertiesOptions";
		public const string SIMPLEPROPERTYOPTION = "Property";
		public const string PROPERTYOPTIONVALUE = "Value";
		public const string ATTRIBUTEPROPERTYOPTION = "AttributeProperty";
		public const string REFERENCEPROPERTYOPTION = "ReferenceProperty";
		public const string MARGINPROPERTYOPTION = "MarginProperty";
		public const string EXTRAINFORMATIONPROPERTYOPTION = "ExtraInformationProperty";
		public const string PRICEPROVIDERID = "PriceProviderID";
		public const string PRICESOURCEID = "PriceSourceID";
		public const string EXTRAINFORMATIONID = "ExtraInformationID";
		
		public PropertiesOptionsCollectionSerializer()
		{
		}
		
		private Nodo SerializeSimplePropertyOption(ListerSimplePropertiesOptions property)
		{
			Nodo node = new Nodo();
			
			node.Nome = SIMPLEPROPERTYOPTION;
			
			// The member name is written, not its numeric value, so renaming an enum member
			// changes what is stored.
			node.Atributos.Add(new Atributo(PROPERTYOPTIONVALUE, property.Option.ToString()));
			
			return node;
		}
		
		private Nodo SerializeAttributePropertyOption(ListerAttributePropertiesOptions property)
		{
			Nodo node = new Nodo();
			
			node.Nome = ATTRIBUTEPROPERTYOPTION;
			
			node.Atributos.Add(new Atributo(PROPERTYOPTIONVALUE, property.Attribute.ID));
			
			return node;
		}
		
		private Nodo SerializeReferencePropertyOption(ListerReferencePropertiesOptions property)
		{
			Nodo node = new Nodo();
			
			node.Nome = REFERENCEPROPERTYOPTION;
			
			// Reference is dereferenced directly, so a reference option must have a non-null
			// Reference when it is serialized.
			node.Atributos.Add(new Atributo(PROPERTYOPTIONVALUE, property.Reference.ReferenceId));
			
			return node;
		}
		
		private Nodo SerializeExtraInformationPropertyOption(ListerExtraInformationPropertiesOptions property)
		{
			Nodo node = new Nodo();
			
			node.Nome = EXTRAINFORMATIONPROPERTYOPTION;
			
			// PriceProvider, PriceSource and ExtraInformation are all dereferenced, so each must
			// be set; the three attributes are written in this order.
			node.Atributos.Add(new Atributo(PRICEPROVIDERID, property.PriceProvider.ID));
			node.Atributos.Add(new Atributo(PRICESOURCEID, property.PriceSource.ID));
			node.Atributos.Add(new Atributo(EXTRAINFORMATIONID, property.ExtraInformation.ID));
			
			return node;
		}
		
		private Nodo SerializeListerMarginPropertiesOptions(ListerMarginPropertiesOptions listerMarginPropertiesOptions)
		{
			// Nothing is read from the option; only the element name is stored.
			return new Nodo { Nome = MARGINPROPERTYOPTION };
		}
		
		public Nodo Serialize(List<AbstractListerPropertiesOptions> propertiesOptions)
		{
			if (propertiesOptions == null) {
				return null;
			}
			
			Nodo node = new Nodo();
			
			node.Nome = PROPERTIESOPTIONS;
			
			// The first matching type test wins, so the order of the branches matters whenever one
			// option type derives from another.
			foreach(AbstractListerPropertiesOptions propertyOption in propertiesOptions) {
				
				if (propertyOption is ListerSimplePropertiesOptions) {
					node.Filhos.Add(SerializeSimplePropertyOption(propertyOption as ListerSimplePropertiesOptions));
					
				} else if (propertyOption is ListerAttributePropertiesOptions) {
					node.Filhos.Add(SerializeAttributePropertyOption(propertyOption as ListerAttributePropertiesOptions));
					
				} else if (propertyOption is ListerReferencePropertiesOptions) {
					node.Filhos.Add(SerializeReferencePropertyOption(propertyOption as ListerReferencePropertiesOptions));
					
				} else if (propertyOption is ListerExtraInformationPropertiesOptions) {
					node.Filhos.Add(SerializeExtraInformationPropertyOption(propertyOption as ListerExtraInformationPropertiesOptions));
					
				} else if (propertyOption is ListerMarginPropertiesOptions) {
					node.Filhos.Add(SerializeListerMarginPropertiesOptions(propertyOption as ListerMarginPropertiesOptions));
				}
			}
			
			return node;
		}
	}
}
