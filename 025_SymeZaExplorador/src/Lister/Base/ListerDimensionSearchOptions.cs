using System;

namespace SymeZa.Explorador.Lister.Base
{
	[Flags]
	public enum ListerDimensionSearchOptions
	{
		None = 0
	}
}
