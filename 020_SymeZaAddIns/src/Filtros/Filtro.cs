/*
 * Pairs a distribution flag with an optional system flag; Valor gives the system flag when it is
 * set and the distribution flag otherwise.
 */
namespace SymeZa.AddIns.Filtros {
	public class Filtro {
		private bool m_distribuicao;
		private bool? m_sistema;

		public bool Distribuicao {
			get { return m_distribuicao; }
			set { m_distribuicao = value; }
		}
		public bool? Sistema {
			get { return m_sistema; }
			set { m_sistema = value; }
		}

		/// <summary>
		/// For example, distribution true with system false gives false.
		/// </summary>
		public bool Valor{
	 		get {
	 			if (m_sistema != null)
	 				return (bool)m_sistema;
	 			return m_distribuicao;
	 		}
		}

		public Filtro() : this(false) {
		}
		public Filtro(bool distribuicao) : this(distribuicao, null){
		}
		public Filtro(bool distribuicao, bool? sistema){
			m_distribuicao = distribuicao;
			m_sistema = sistema;
		}
	}
}
