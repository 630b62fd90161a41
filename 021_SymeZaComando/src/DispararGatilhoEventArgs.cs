using System;

namespace SymeZa.Comando
{
	/// <summary>
	/// EventArgs do gatilho
	/// </summary>
	public class DispararGatilhoEventArgs : EventArgs
	{
		#region m_gatilho - Variável que armazena o gatilho
		/// <summary>
		/// Variável que armazena o gatilho
		/// </summary>
		private string m_gatilho;
		#endregion m_gatilho - Variável que armazena o gatilho
		#region m_objetoGatilho - Variável que armazena o objeto que criou o gatilho
		/// <summary>
		/// Variável que armazena o objeto que criou o gatilho
		/// </summary>
		private Gatilho m_objetoGatilho;
		#endregion m_objetoGatilho - Variável que armazena o objeto que criou o gatilho
		#region DispararGatilhoEventArgs(string gatilho, Gatilho objetoGatilho) - Construtor principal da classe
		/// <summary>
		/// Construtor principal da classe
		/// </summary>
		/// <param name="gatilho">Gatilho que foi mexido</param>
		public DispararGatilhoEventArgs(string gatilho, Gatilho objetoGatilho)
		{
			// Carries both the trigger's ID and the object that raised it, so handlers can use
			// either one.
			this.Gatilho = gatilho;
			this.ObjetoGatilho = objetoGatilho;
		}
		#endregion DispararGatilhoEventArgs(string gatilho, Gatilho objetoGatilho) - Construtor principal da classe
		#region public string Gatilho - Expõe a variavel m_gatilho
		/// <summary>
		/// Expõe a variavel m_gatilho
		/// </summary>
		public string Gatilho
		{
			get
			{
				return this.m_gatilho;
			}
			set
			{
				this.m_gatilho = value;
			}
		}
		#endregion public string Gatilho - Expõe a variavel m_gatilho
		#region public Gatilho ObjetoGatilho - Expõe a variavel m_objetoGatilho
		/// <summary>
		/// Expõe a variavel m_objetoGatilho
		/// </summary>
		public Gatilho ObjetoGatilho
		{
			get
			{
				return this.m_objetoGatilho;
			}
			set
			{
				this.m_objetoGatilho = value;
			}
		}
		#endregion public Gatilho ObjetoGatilho - Expõe a variavel m_objetoGatilho
	}
}
