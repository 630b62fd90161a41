namespace SymeZa.AddIns
{
	/// <summary>
	/// An add-in manifest: its file, the assemblies it names and the extensions it puts in the tree.
	/// </summary>
	public class AddIn
	{
		private string m_arquivo;
		private AssemblyBoxColecao m_assemblies;
		private ExtensaoColecao m_extensoes;

		public AddIn()
		{
		}

		/// <summary>
		/// Full path of the manifest.
		/// </summary>
		public string Arquivo
		{
			get { return m_arquivo; }
			set { m_arquivo = value; }
		}

		/// <summary>
		/// Null when the manifest has no "assemblies" element.
		/// </summary>
		internal AssemblyBoxColecao Assemblies
		{
			get { return m_assemblies; }
			set { m_assemblies = value; }
		}

		public ExtensaoColecao Extensoes
		{
			get
			{
				if (m_extensoes == null)
				{
					m_extensoes = new ExtensaoColecao();
				}
				return m_extensoes;
			}
		}

		/// <summary>
		/// An instance of the class from the add-in's own assemblies; null when none of them holds it.
		/// </summary>
		public object CriarInstancia(string classe)
		{
			if (Assemblies == null)
			{
				return null;
			}
			return Assemblies.CriarInstancia(classe);
		}
	}
}
