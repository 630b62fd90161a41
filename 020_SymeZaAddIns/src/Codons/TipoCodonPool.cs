using System;
using System.Collections;

namespace SymeZa.AddIns.Codons {
	/// <summary>
	/// Pool de aluguel de tipos de Codon
	/// (Da um ID longo para um tipo de classe, pois senão teria de buscar o id em todo tipo de codon que
	///  fosse aberto)
	/// </summary>
	internal class TipoCodonPool {
		/// <summary>
		/// This lazy singleton has no locking, so concurrent first calls may create separate pools.
		/// </summary>
		static TipoCodonPool m_tipoCodonPool;
		Hashtable m_tipos = new Hashtable();

		#region Construtores...
		private TipoCodonPool(){
		}
		#endregion
		#region Métodos
		public static TipoCodonPool GetTipoCodonPool(){
			if (m_tipoCodonPool == null) {
				m_tipoCodonPool = new TipoCodonPool();
			}
			return m_tipoCodonPool;
		}
		/// <summary>
		/// One TipoCodon per Type is cached. Every entry uses the fixed ID "id" and has no
		/// AssemblyBox, unlike TipoCodonFactory.
		/// </summary>
		public TipoCodon ObterTipoCodon(Type tipo){
			if (m_tipos[tipo] == null){
				m_tipos.Add(tipo, new TipoCodon("id", null, tipo.Name, tipo));
			}
			return m_tipos[tipo] as TipoCodon;
		}
		#endregion
	}
}
