namespace SymeZa.VSA.Objetos
{
	/// <summary>
	/// Esse objeto existe para que a estrutura nao seja quebrada
	/// quando há alguma variável onde em diversas dlls diferentes existem
	/// com objetos de mesmo nome
	/// </summary>
	public class ObjetoLink : ObjetoAbstrato
	{
		// Campos
		private string m_linkTo = null;
		
		// Construtor
		public ObjetoLink( string id , string linkTo ) : base(id)
		{
			// The target id is stored as given. ObjetoColecao's indexer resolves it when the link
			// is read.
			LinkTo = linkTo;
		}

		// O link representa nada
		public override object Instancia
		{
			// Always null. Callers get the target through ObjetoColecao's indexer.
			get{ return null; }
		}

		// Para onde o link aponta
		public string LinkTo
		{
			get{ return m_linkTo; }
			set{ m_linkTo = value; }
		}
	}
}
