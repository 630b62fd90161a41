using System;

namespace SymeZa.Explorador.Lister.Base
{
	[Flags]
	public enum ListerSearchOptions
	{
		None = 0,
		/// <summary>
		/// Searches the dimensions of the folders, as ListerDimensionSearchOptions says.
		/// </summary>
		FolderDimension = 1,
		/// <summary>
		/// Leaves out the model types of the template's IgnorableModelsType.
		/// </summary>
		AdvanceOptions = 2
	}
}
