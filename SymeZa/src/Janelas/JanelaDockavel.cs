namespace SymeZa.Janelas
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Janela que o gestor de janelas cria em volta de um controle.
	/// </summary>
	public class JanelaDockavel : Form
	{
		public JanelaDockavel(string titulo, Icon icone, Control controle)
		{
			this.Text = titulo;
			if (icone != null)
			{
				this.Icon = icone;
			}
			controle.Dock = DockStyle.Fill;
			this.Controls.Add(controle);
		}
	}
}
