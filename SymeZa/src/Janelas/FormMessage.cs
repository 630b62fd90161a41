namespace SymeZa.Janelas
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Janela de aviso sem botoes, mostrada enquanto o programa trabalha ("Aguarde...").
	/// </summary>
	public class FormMessage : Form
	{
		// One window per thread: a window answers only on the thread that made it (under X11 its Show
		// waits for the map event on that thread's queue, so from another thread it never returns).
		[System.ThreadStatic]
		private static FormMessage m_formMessage;

		private readonly Label m_mensagem = new Label();

		private FormMessage()
		{
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(360, 80);
			this.m_mensagem.Dock = DockStyle.Fill;
			this.m_mensagem.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(this.m_mensagem);
		}

		public static FormMessage GetFormMessage()
		{
			if (m_formMessage == null || m_formMessage.IsDisposed)
			{
				m_formMessage = new FormMessage();
			}
			return m_formMessage;
		}

		public void Show(IWin32Window dono, string titulo, string mensagem)
		{
			this.Text = titulo;
			this.m_mensagem.Text = mensagem;
			if (!this.Visible)
			{
				this.Show(dono);
			}
			this.Refresh();
		}

		public void Esconder()
		{
			this.Hide();
		}
	}
}
