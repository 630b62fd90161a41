namespace SymeZa
{
	using System;
	using System.IO;

	/// <summary>
	/// Caminhos relativos a uma pasta e de volta.
	/// </summary>
	public static class PathConversores
	{
		/// <summary>
		/// O caminho absoluto de um caminho relativo a pasta; um caminho ja absoluto fica como esta
		/// e um nulo da nulo.
		/// </summary>
		public static string RelativeToAbsolutePath(string pasta, string caminho)
		{
			if (caminho == null)
			{
				return null;
			}
			if (Path.IsPathRooted(caminho) || string.IsNullOrEmpty(pasta))
			{
				return Path.GetFullPath(caminho);
			}
			return Path.GetFullPath(Path.Combine(pasta, caminho));
		}

		/// <summary>
		/// O caminho relativo a pasta, com ".." onde sai dela; sem pasta, o caminho fica como esta.
		/// </summary>
		public static string AbsoluteToRelativePath(string pasta, string caminho)
		{
			if (caminho == null || string.IsNullOrEmpty(pasta))
			{
				return caminho;
			}
			string base_ = Path.GetFullPath(pasta).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			Uri relativo = new Uri(base_).MakeRelativeUri(new Uri(Path.GetFullPath(caminho)));
			return Uri.UnescapeDataString(relativo.ToString()).Replace('/', Path.DirectorySeparatorChar);
		}
	}
}
