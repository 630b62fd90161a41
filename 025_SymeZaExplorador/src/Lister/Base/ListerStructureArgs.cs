/*
 * Declares an empty abstract base type for lister structure arguments.
 */
namespace SymeZa.Explorador.Lister.Base
{
	public abstract class ListerStructureArgs
	{
		public ListerStructureArgs()
		{
		}
	}
}
