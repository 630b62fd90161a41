namespace SymeZa.Globalizacao
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Xml;
	using SymeZa.Globalizacao.Translations;

	/// <summary>
	/// Traduz cada "${arquivo:chave}" de um texto pelo arquivo de idioma "arquivo.xml" da pasta de
	/// idiomas, no idioma atual ou, sem ele, no idioma sem pais:
	/// &lt;textos&gt;&lt;texto id="chave"&gt;traducao&lt;/texto&gt;&lt;/textos&gt;.
	/// O que nao tem traducao fica como esta.
	/// </summary>
	public class Translator : ITranslator
	{
		private static readonly Regex m_chaves = new Regex(@"\$\{([^:{}]+):([^{}]+)\}");

		private static readonly Translator m_instance = new Translator();

		private static readonly Dictionary<string, Dictionary<string, string>> m_arquivos =
			new Dictionary<string, Dictionary<string, string>>();

		private Translator()
		{
		}

		public static ITranslator Instance
		{
			get { return m_instance; }
		}

		public static string Translate(string texto)
		{
			if (texto == null)
			{
				return null;
			}
			return m_chaves.Replace(texto, m => ObterTraducao(m.Groups[1].Value, m.Groups[2].Value) ?? m.Value);
		}

		string ITranslator.Translate(string text)
		{
			return Translate(text);
		}

		private static string ObterTraducao(string arquivo, string chave)
		{
			GestorIdiomas gestor = GestorIdiomas.GetGestorIdiomas();
			Idioma idioma = gestor.IdiomaAtual;
			string caminho = gestor.ObterArquivoIdiomaExistente(gestor.PastaIdiomas, arquivo + ".xml", idioma);
			if (caminho == null && idioma.Pais != null)
			{
				caminho = gestor.ObterArquivoIdiomaExistente(gestor.PastaIdiomas, arquivo + ".xml", new Idioma(idioma.NomeIdioma));
			}
			if (caminho == null)
			{
				return null;
			}
			string traducao;
			CarregarArquivo(caminho).TryGetValue(chave, out traducao);
			return traducao;
		}

		private static Dictionary<string, string> CarregarArquivo(string caminho)
		{
			string versao = caminho + "|" + File.GetLastWriteTimeUtc(caminho).Ticks;
			lock (m_arquivos)
			{
				Dictionary<string, string> textos;
				if (!m_arquivos.TryGetValue(versao, out textos))
				{
					textos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					XmlDocument documento = new XmlDocument();
					documento.Load(caminho);
					foreach (XmlElement texto in documento.DocumentElement.GetElementsByTagName("texto"))
					{
						textos[texto.GetAttribute("id")] = texto.InnerText;
					}
					m_arquivos[versao] = textos;
				}
				return textos;
			}
		}
	}
}
