using SymeZa.Comando;

namespace SymeZa.VSA.Objetos
{
	/// <summary>
	/// Objeto que possui instancia
	/// </summary>
	public class ObjetoComInstancia : ObjetoAbstrato
	{
		// Campos
        private object m_instancia = null;

		// Construtor
        public ObjetoComInstancia(string id , object instancia) : this( id , instancia , true )
		{
		}

        // Construtor
        // Adiciona no controle de eventos
        public ObjetoComInstancia(string id, object instancia, bool disparaGatilhoMudou)
			: base( id )
		{
            // Seta a instancia
			SetarInstancia(instancia , disparaGatilhoMudou);
		}

		// Instancia
		public override object Instancia
		{
			// Whether an instance counts as changed is decided in SetarInstancia by reference
			// equality.
			get{ return m_instancia; }
		}

		// Seta a instancia e, caso ela seja diferente da anterior, dispara o gatilho
        internal void SetarInstancia(object instancia, bool dispararGatilhoMudou)
		{
			// Instancias iguais ?
			if( instancia == m_instancia )
				return;

			// Seta
			m_instancia = instancia;

            // Dispara gatilho?
            if (dispararGatilhoMudou)
				GestorComandos.GetGestorComandos().DispararGatilho("Mudou" + Id);

		}
	}
}
