namespace SymeZa.VSA.DicionarioHosts
{
	/// <summary>
	/// Um elemento da classe que armazena os vsaHost de scripts VSA
	/// </summary>
	internal class EntradaHost
	{
		// Campos
		private string m_id = null;
		private VSAHost m_vsaHost = null;

		// Construtor
		public EntradaHost( string id , VSAHost vsaHost )
		{
			// Pairs an id with a host. The collection matches the id ignoring case.
			Id = id;
			VSAHost = vsaHost;
		}

		// Id
		public string Id
		{
			get{ return m_id; }
			set{ m_id = value; }
		}

		// VSAHost
		public VSAHost VSAHost
		{
			get{ return m_vsaHost; }
			set{ m_vsaHost = value; }
		}
	}
}
