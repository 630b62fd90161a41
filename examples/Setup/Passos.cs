using System;
using System.Windows.Forms;
using Symeza.Installer;

namespace PassosExemplo
{
	/// <summary>
	/// A page of the example wizard: a text in its panel, written when the page starts. Start, Finish
	/// and Cancel print their call, so a run shows the order in which the controller calls them.
	/// </summary>
	public abstract class Passo : IStep
	{
		private readonly UserControl m_ui = new UserControl();
		private readonly Label m_texto = new Label { Dock = DockStyle.Fill };

		protected Passo(string titulo, string subTitulo)
		{
			Title = titulo;
			SubTitle = subTitulo;
			m_ui.Controls.Add(m_texto);
		}

		public string Title { get; }

		public string SubTitle { get; }

		public UserControl UI => m_ui;

		protected abstract string Texto();

		public void Start()
		{
			m_texto.Text = Texto();
			Console.WriteLine("Start: " + Title);
		}

		public void Finish() => Console.WriteLine("Finish: " + Title);

		public void Cancel() => Console.WriteLine("Cancel: " + Title);
	}

	public class BoasVindas : Passo
	{
		public BoasVindas() : base("Bem-vindo", Deployment.GetDeployment().Product.Name) { }

		protected override string Texto() =>
			"Este assistente instala " + Deployment.GetDeployment().Product.Name + " (" + Deployment.GetDeployment().Product.Executable + ").";
	}

	/// <summary>
	/// Lists the folders of the config, with the counts that the packer measured.
	/// </summary>
	public class Pastas : Passo
	{
		public Pastas() : base("Pastas", "O que sera copiado") { }

		protected override string Texto()
		{
			FolderInstall instalar = Deployment.GetDeployment().FolderInstall;
			string texto = "";
			foreach (Folder pasta in instalar.Folders)
				texto += pasta.Name + " (" + pasta.Type + ", " + pasta.Volume + "): " + pasta.FileCount + " arquivos, " + pasta.MemoryUsage + " MB\n";
			return texto + "Total: " + instalar.GetCountFiles() + " arquivos, " + instalar.GetMemoryUsage() + " MB";
		}
	}

	public class Concluido : Passo
	{
		public Concluido() : base("Concluido", "Tudo pronto") { }

		protected override string Texto() => "Clique em Concluir para fechar o assistente.";
	}
}
