namespace SymeZa.Componentes.PasswordDialog
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Asks for a password and compares it with the expected one.
	/// </summary>
	public class PasswordDialog : Form
	{
		private readonly Label m_mensagem = new Label();
		private readonly TextBox m_senha = new TextBox();

		public PasswordDialog()
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(320, 90);
			this.m_mensagem.SetBounds(10, 10, 300, 20);
			this.m_senha.SetBounds(10, 32, 300, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(154, 60, 75, 23);
			Button cancelar = new Button();
			cancelar.Text = "Cancel";
			cancelar.DialogResult = DialogResult.Cancel;
			cancelar.SetBounds(235, 60, 75, 23);
			this.AcceptButton = ok;
			this.CancelButton = cancelar;
			this.Controls.AddRange(new Control[] { this.m_mensagem, this.m_senha, ok, cancelar });
		}

		/// <summary>
		/// True when the user confirms a password equal to senhaEsperada; a null expected password
		/// matches none. With ocultarTexto the typed characters are hidden.
		/// </summary>
		public bool ShowPassword(string titulo, string mensagem, string senhaEsperada, bool ocultarTexto)
		{
			this.Text = titulo;
			this.m_mensagem.Text = mensagem;
			this.m_senha.Text = "";
			this.m_senha.UseSystemPasswordChar = ocultarTexto;
			return this.ShowDialog() == DialogResult.OK && senhaEsperada != null && this.m_senha.Text == senhaEsperada;
		}
	}
}
