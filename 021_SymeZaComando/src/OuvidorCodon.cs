using SymeZa.AddIns;
using SymeZa.AddIns.Codons;

namespace SymeZa.Comando
{
	/// <summary>
	/// Codon
	/// </summary>
	[IDClasseCodon("Ouvidor")]
	public class OuvidorCodon : ComandoAbstrato
	{
		#region public OuvidorCodon() - Construtor da classe
		/// <summary>
		/// Construtor da classe
		/// </summary>
		public OuvidorCodon()
		{
		}
		#endregion public OuvidorCodon() - Construtor da classe
		#region private ExecutarAcao - Método SOBREPOSTO da CLASSE BASE que Executa a ação caso possa (se tudo OK)
		/// <summary>
		/// Método SOBREPOSTO da CLASSE BASE que Executa a ação.
		/// 
		/// O ouvidor executa a ação se o prerequisito for verdadeiro OU não houver prerequisito.
		/// </summary>
		/// <returns>VAZIO sempre</returns>
		protected override object ExecutarComando()
		{
			// The action runs only when a command child "ACAO" exists and the "habilitado" check
			// does not return false. The listener's own result is always null.
			if (this.EstaHabilitado() == true && this.TemFilhoComando("ACAO") == true) 
				(this.Filhos["ACAO"] as ComandoAbstrato).Executa();
			return null;
		}

		private bool EstaHabilitado()
		{
			if (this.TemFilhoComando("habilitado") == false) return true;
			// The "habilitado" child is executed on every check, so any side effects it has repeat
			// each time.
			object resultado = (this.Filhos["habilitado"] as ComandoAbstrato).Executa();
			// Only an explicit false disables the listener. Null or a non-bool result keeps it
			// enabled.
			if (resultado is bool == true && (bool) resultado == false) return false;
			return true;
		}

		private bool TemFilhoComando(string id)
		{
			// A missing child or a child that is not a command is treated the same way: as absent.
			if (this.Filhos[id] == null) return false;
			if ((this.Filhos[id] is ComandoAbstrato) == false) return false;
			return true;
		}
	
		#endregion private ExecutarAcao - Método SOBREPOSTO da CLASSE BASE que Executa a ação caso possa (se tudo OK)
	}
}
