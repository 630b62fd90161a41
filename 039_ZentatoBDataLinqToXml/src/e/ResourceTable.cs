// Stand-in for the hidden string table of this part: the table is not shipped, so its texts
// cannot be read (see the README's jobs that cannot run here).
namespace e
{
	internal static class ResourceTable
	{
		public static string cd(int indice)
		{
			throw new System.NotSupportedException("The hidden string table e.ResourceTable is not shipped (entry " + indice + ").");
		}
	}
}
