namespace SymeZa.Globalizacao
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Xml;

	/// <summary>
	/// Sabe o idioma atual e os arquivos de cada idioma. Os arquivos de idioma ficam na pasta
	/// Languages do programa; Languages.languages escolhe o idioma (&lt;LANGUAGES CURRENT="pt-BR"/&gt;),
	/// senao vale o da interface do sistema. A versao de um arquivo "nome.ext" para um idioma e
	/// "nome.pt-BR.ext", ao lado dele.
	/// </summary>
	public class GestorIdiomas
	{
		private const string ARQUIVO_CONFIGURACAO = "Languages.languages";

		private static readonly GestorIdiomas m_gestor = new GestorIdiomas();

		private GestorIdiomas()
		{
		}

		public static GestorIdiomas GetGestorIdiomas()
		{
			return m_gestor;
		}

		internal string PastaIdiomas
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages"); }
		}

		public Idioma IdiomaAtual
		{
			get
			{
				string configuracao = Path.Combine(this.PastaIdiomas, ARQUIVO_CONFIGURACAO);
				if (File.Exists(configuracao))
				{
					XmlDocument documento = new XmlDocument();
					documento.Load(configuracao);
					string atual = documento.DocumentElement.GetAttribute("CURRENT");
					if (!string.IsNullOrEmpty(atual))
					{
						return new Idioma(atual);
					}
				}
				return new Idioma(CultureInfo.CurrentUICulture.Name);
			}
		}

		/// <summary>
		/// O arquivo do idioma; sem idioma, o proprio arquivo. Com somenteExistente, nulo quando
		/// ele nao existe.
		/// </summary>
		public string ObterArquivoIdioma(string arquivo, Idioma idioma, bool somenteExistente)
		{
			if (arquivo == null)
			{
				return null;
			}
			string retorno = arquivo;
			if (idioma != null && idioma.Id != "")
			{
				retorno = Path.Combine(Path.GetDirectoryName(arquivo),
					Path.GetFileNameWithoutExtension(arquivo) + "." + idioma.Id + Path.GetExtension(arquivo));
			}
			return !somenteExistente || File.Exists(retorno) ? retorno : null;
		}

		public string ObterArquivoIdiomaExistente(string pasta, string arquivo, Idioma idioma)
		{
			if (pasta == null)
			{
				return null;
			}
			return this.ObterArquivoIdioma(Path.Combine(pasta, arquivo), idioma, true);
		}
	}
}
