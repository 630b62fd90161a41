/*
 * Holds the settings of a lister template. These are its name, description and image, whether it
 * is editable, the search, dimension-search, general and format option values, and whether the
 * opened registry is visible. It also holds a tree of ignorable model types, the chosen property
 * options, a flag to disable assemblies and the path it is saved to. Every property is a plain
 * field accessor with no validation. The constructor sets Editable to true, the format to CSV, the
 * flag enums to None, the other booleans to false and the reference fields to null, and it leaves
 * Name at null.
 */
using System.Collections.Generic;

using SymeZa.Collections;

namespace SymeZa.Explorador.Lister.Base
{
	public class Template
	{
		private string m_name;
		private string m_description;
		private string m_image;
		private bool m_editable;
		private ListerSearchOptions m_searchOptions;
		/// <summary>
		/// TemplateSerializer writes this value only when SearchOptions includes FolderDimension.
		/// </summary>
		private ListerDimensionSearchOptions m_dimensionSearchOptions;
		private ListerGeneralOptions m_generalOptions;
		private ListerFormatOptions m_formatOptions;
		private bool m_openedRegistryVisible;
		/// <summary>
		/// This tree is written only when SearchOptions includes AdvanceOptions and the tree has
		/// top-level nodes.
		/// </summary>
		private Tree<string> m_ignorableModelsType;
		private List<AbstractListerPropertiesOptions> m_propertiesOptions;
		private bool m_disableAssemblies;
		/// <summary>
		/// TemplateSerializer.SerializeToFile(Template) uses this as its target path and writes
		/// nothing when it is null.
		/// </summary>
		private string m_file;
		
		public string Name {
			get { return m_name; }
			set { m_name = value; }
		}
		
		public string Description {
			get { return m_description; }
			set { m_description = value; }
		}
		
		public string Image {
			get { return m_image; }
			set { m_image = value; }
		}
		
		public bool Editable {
			get { return m_editable; }
			set { m_editable = value; }
		}
		
		public ListerSearchOptions SearchOptions {
			get { return m_searchOptions; }
			set { m_searchOptions = value; }
		}
		
		public ListerDimensionSearchOptions DimensionSearchOptions {
			get { return m_dimensionSearchOptions; }
			set { m_dimensionSearchOptions = value; }
		}
		
		public ListerGeneralOptions GeneralOptions {
			get { return m_generalOptions; }
			set { m_generalOptions = value; }
		}
		
		public ListerFormatOptions FormatOptions {
			get { return m_formatOptions; }
			set { m_formatOptions = value; }
		}
		
		public bool OpenedRegistryVisible {
			get { return m_openedRegistryVisible; }
			set { m_openedRegistryVisible = value; }
		}
		
		public Tree<string> IgnorableModelsType {
			get { return m_ignorableModelsType; }
			set { m_ignorableModelsType = value; }
		}
		
		public List<AbstractListerPropertiesOptions> PropertiesOptions {
			get { return m_propertiesOptions; }
			set { m_propertiesOptions = value; }
		}
		
		public bool DisableAssemblies {
			get { return m_disableAssemblies; }
			set { m_disableAssemblies = value; }
		}

		public string File {
			get { return m_file; }
			set { m_file = value; }
		}

		public Template()
		{
			m_description = null;
			m_image = null;
			m_editable = true;
			m_searchOptions = ListerSearchOptions.None;
			m_dimensionSearchOptions = ListerDimensionSearchOptions.None;
			m_generalOptions = ListerGeneralOptions.None;
			m_formatOptions = ListerFormatOptions.CSV;
			m_openedRegistryVisible = false;
			m_ignorableModelsType = null;
			m_propertiesOptions = null;
			m_file = null;
			m_disableAssemblies = false;
		}
	}
}
