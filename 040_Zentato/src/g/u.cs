// Stand-in for the hidden string table of this part: the table is not shipped, so its texts
// cannot be read (see the README's jobs that cannot run here).
namespace g
{
	internal static class u
	{
		public static string cr(int indice)
		{
			throw new System.NotSupportedException("The hidden string table g.u is not shipped (entry " + indice + ").");
		}
	}
}
