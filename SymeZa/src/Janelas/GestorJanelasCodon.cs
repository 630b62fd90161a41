namespace SymeZa.Janelas
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Guarda as janelas criadas, pelo id.
	/// </summary>
	public class GestorJanelasCodon
	{
		private readonly Dictionary<string, JanelaDockavel> m_janelas = new Dictionary<string, JanelaDockavel>(StringComparer.OrdinalIgnoreCase);

		public void CriarJanela(string id, string titulo, Icon icone, Control controle)
		{
			this.m_janelas[id] = new JanelaDockavel(titulo, icone, controle);
		}

		/// <summary>
		/// A janela do id, mostrada se pedido; nulo se nao foi criada.
		/// </summary>
		public JanelaDockavel ObterJanelaPeloID(string id, bool mostrar)
		{
			JanelaDockavel janela;
			if (this.m_janelas.TryGetValue(id, out janela) && mostrar)
			{
				janela.Show();
			}
			return janela;
		}
	}
}
