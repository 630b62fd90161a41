namespace SymeZa.Unconformity.UMB
{
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Janela que mostra uma nao-conformidade: a descricao, as informacoes e a excecao.
	/// </summary>
	public class UnconformityMessageBox : Form
	{
		public UnconformityMessageBox(AbstractUnconformity unconformity)
		{
			this.Text = string.IsNullOrEmpty(unconformity.UnconformityCode) ? unconformity.Severity.ToString() : unconformity.UnconformityCode;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(480, 320);

			Label descricao = new Label();
			descricao.Dock = DockStyle.Top;
			descricao.Height = 40;
			descricao.Text = unconformity.Description;

			ListView informacoes = new ListView();
			informacoes.Dock = DockStyle.Fill;
			informacoes.View = View.Details;
			informacoes.HeaderStyle = ColumnHeaderStyle.None;
			informacoes.Columns.Add("", 140);
			informacoes.Columns.Add("", 320);
			foreach (KeyValuePair<string, string> informacao in unconformity.Informations)
			{
				informacoes.Items.Add(new ListViewItem(new string[] { informacao.Key, informacao.Value }));
			}

			TextBox excecao = new TextBox();
			excecao.Dock = DockStyle.Bottom;
			excecao.Height = 100;
			excecao.Multiline = true;
			excecao.ReadOnly = true;
			excecao.ScrollBars = ScrollBars.Both;
			excecao.Text = unconformity.InnerException == null ? "" : unconformity.InnerException.ToString();

			Button ok = new Button();
			ok.Dock = DockStyle.Bottom;
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			this.AcceptButton = ok;

			this.Controls.Add(informacoes);
			this.Controls.Add(descricao);
			this.Controls.Add(excecao);
			this.Controls.Add(ok);
		}
	}
}
