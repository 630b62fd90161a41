/*
 * Writes a lister Template as XML, either to a file or to a node tree. The file overloads return
 * quietly on a null template, a null or empty path, or a null node; otherwise they build the node
 * with SerializeToNode and write its XML text as UTF-8. SerializeToNode stores name, description
 * and image only when not null, the two boolean flags only when true, and the format option
 * always. Each flag enum becomes a child element holding one True attribute per set member.
 * Dimension options and ignorable model types depend on matching search flags, and property
 * options are written only when the list is non-empty.
 */
using System;
using System.IO;
using System.Text;
using SymeZa.Collections;
using SymeZa.XML;

namespace SymeZa.Explorador.Lister.Base.Serializers
{
	public class TemplateSerializer
	{
		public const string EXTENSION = "listerTemplate";
		public const string TEMPLATE = "template";
		public const string NAME = "name";
		public const string DESCRIPTION = "description";
		public const string IMAGE = "image";
		public const string EDITABLE = "editable";
		public const string SEARCHOPTIONS = "searchOptions";
		public const string DIMENSIONSEARCHOPTIONS = "dimensionSearchOptions";
		public const string GENERALOPTIONS = "generalOptions";
		public const string FORMATOPTIONS = "formatOption";
		public const string OPENEDREGISTRYVISIBLE = "openedRegistryVisible";
		public const string DISABLEASSEMBLIES = "disableAssemblies";
		public const string IGNORABLEMODELSTYPE = "ignorableModelsType";

		public TemplateSerializer()
		{
		}

		public void SerializeToFile(Template template)
		{
			if (template == null) {
				return;
			}
			
			// An empty path passes this check and is rejected by the overload called next.
			if (template.File == null) {
				return;
			}
			
			SerializeToFile(template.File, template);
		}
		
		public void SerializeToFile(string file, Template template)
		{
			if (string.IsNullOrEmpty(file)) {
				return;
			}
			
			Nodo templateNode = SerializeToNode(template);
			
			if (templateNode == null) {
				return;
			}
			
			SerializeToFile(file, templateNode);
		}
		
		public Nodo SerializeToNode(Template template)
		{
			if (template == null) {
				return null;
			}
			
			Nodo templateNode = new Nodo();
			templateNode.Nome = TEMPLATE;
			
			if (template.Name != null) {
				templateNode.Atributos.Add(new Atributo(NAME, template.Name));
			}
			
			if (template.Description != null) {
				templateNode.Atributos.Add(new Atributo(DESCRIPTION, template.Description));
			}
			
			if (template.Image != null) {
				templateNode.Atributos.Add(new Atributo(IMAGE, template.Image));
			}
			
			if (template.OpenedRegistryVisible) {
				templateNode.Atributos.Add(new Atributo(OPENEDREGISTRYVISIBLE, template.OpenedRegistryVisible.ToString()));
			}
			
			if (template.DisableAssemblies) {
				templateNode.Atributos.Add(new Atributo(DISABLEASSEMBLIES, template.DisableAssemblies.ToString()));
			}
			
			// The format option is always written as its enum text, even when it still has the
			// constructor default.
			templateNode.Atributos.Add(new Atributo(FORMATOPTIONS, template.FormatOptions.ToString()));
			
			// A zero value produces no child element; see SerializeEnum.
			SerializeEnum(typeof(ListerSearchOptions), SEARCHOPTIONS, (int)template.SearchOptions, templateNode);
			SerializeEnum(typeof(ListerGeneralOptions), GENERALOPTIONS, (int)template.GeneralOptions, templateNode);
			
			// Dimension options are dropped unless FolderDimension is among the search options,
			// even when DimensionSearchOptions itself is non-zero.
			if ((ListerSearchOptions.FolderDimension & template.SearchOptions) == ListerSearchOptions.FolderDimension) {
				SerializeEnum(typeof(ListerDimensionSearchOptions), DIMENSIONSEARCHOPTIONS, (int)template.DimensionSearchOptions, templateNode);
			}
			
			if (template.PropertiesOptions != null && template.PropertiesOptions.Count > 0) {
				SerializePropertiesOptions(template, templateNode);
			}
			
			// Ignorable model types are written only when AdvanceOptions is set and the tree has
			// at least one top-level node.
			if (((ListerSearchOptions.AdvanceOptions & template.SearchOptions) == ListerSearchOptions.AdvanceOptions) &&
			    template.IgnorableModelsType != null &&
			    template.IgnorableModelsType.Nodes.Count > 0) {
				SerializeIgnorableModelsType(template, templateNode);
			}
			
			return templateNode;
		}
		
		private void SerializeToFile(string file, Nodo node)
		{
			// FileMode.Create creates the file or truncates an existing one, and FileShare.None
			// keeps other handles out while it is open.
			FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.None);
			StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
			
			sw.WriteLine(node.SalvaStringXML());
			
			sw.Close();
			fs.Close();			
		}
		
		private void SerializeEnum(Type enumType, string name, int value, Nodo node)
		{
			// Zero means no flag is set, so the element is left out entirely rather than written
			// empty.
			if (value == 0) {
				return;
			}
			
			Nodo enumNode = new Nodo();
			enumNode.Nome = name;
			
			SerializeEnumValues(enumType, value, enumNode);
			
			node.Filhos.Add(enumNode);
		}
		
		private void SerializeEnumValues(Type enumType, int value, Nodo enumNode)
		{
			Array enumValues = Enum.GetValues(enumType);
			
			for(int i = 0; i < enumValues.Length; i++) {
				
				int enumValue = (int)enumValues.GetValue(i);
				
				// A member is written when it lies in the accepted range and all of its bits are
				// present in value, with the member name as the attribute name. For example, with
				// members 1, 4 and 5 and value 5, all three are written, because a combined member
				// such as 5 also matches.
				if (IsValidEnumValue(enumValue) && enumValue > 0 && (enumValue & value) == enumValue) {
					enumNode.Atributos.Add(new Atributo(enumValues.GetValue(i).ToString(), bool.TrueString));
				}
			}
		}
		
		/// <summary>
		/// Accepts only values from 1 up to, but not including, 0xFFFFFF; zero, negative values and
		/// anything at or above that bound are rejected.
		/// </summary>
		private bool IsValidEnumValue(int enumValue)
		{
			if (enumValue <= 0) {
				return false;
			}
			
			if (enumValue >= 0xFFFFFF) {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// The tree sits one level down, giving the nesting ignorableModelsType, then tree, then
		/// NODES, then NODE.
		/// </summary>
		private void SerializeIgnorableModelsType(Template template, Nodo node)
		{
			Nodo enumNode = new Nodo();
			enumNode.Nome = IGNORABLEMODELSTYPE;

			enumNode.Filhos.Add(new TreeStringSerializer().Serialize(template.IgnorableModelsType));
			
			node.Filhos.Add(enumNode);
		}

		private void SerializePropertiesOptions(Template template, Nodo node)
		{
			Nodo propertiesNode = new PropertiesOptionsCollectionSerializer().Serialize(template.PropertiesOptions);
			
			// The collection serializer returns null only for a null list, and in that case
			// nothing is added.
			if (propertiesNode == null) {
				return;
			}
			
			node.Filhos.Add(propertiesNode);
		}
	}
}
