using SymeZa.Comando;

namespace SymeZa.VSA.Objetos
{
	/// <summary>
	/// Objeto com provedor para ser obtido
	/// quando precisa da instancia
	/// </summary>
	public class ObjetoComProvedor : ObjetoAbstrato
	{
		// Campos
		private IProvedorObjetos m_provedorObjetos = null;

		// Construtor
		public ObjetoComProvedor( string id , IProvedorObjetos provedorObjetos ) : base( id )
		{
			// The provider is asked each time Instancia is read, so nothing is cached here.
			m_provedorObjetos = provedorObjetos;
		}

		// ProvedorObjetos
		public IProvedorObjetos ProvedorObjetos
		{
			get{ return m_provedorObjetos; }
		}

		// Instancia
		public override object Instancia
		{
			// Every read calls the provider again with this object's Id.
			get{ return ProvedorObjetos.ProverObjeto(Id); }
		}
	}
}
