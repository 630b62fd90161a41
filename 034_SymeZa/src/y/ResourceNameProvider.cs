// Stand-in for the hidden string table of this part: the table is not shipped, so its texts
// cannot be read (see the README's jobs that cannot run here).
namespace y
{
	internal static class ResourceNameProvider
	{
		public static string qc(int indice)
		{
			throw new System.NotSupportedException("The hidden string table y.ResourceNameProvider is not shipped (entry " + indice + ").");
		}
	}
}
