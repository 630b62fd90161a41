namespace SymeZa.XML
{
	using System;
	using System.Globalization;

	/// <summary>
	/// Registra as etapas de um processo num arquivo XML: um nodo "registro" por etapa.
	/// </summary>
	public class XMLTracer
	{
		private readonly string m_arquivo;
		private readonly Nodo m_registros = new Nodo("registros", "");
		private bool m_autoSalvar;

		public XMLTracer(string arquivo)
		{
			this.m_arquivo = arquivo;
		}

		/// <summary>
		/// Grava o arquivo a cada registro.
		/// </summary>
		public bool AutoSalvar
		{
			get { return this.m_autoSalvar; }
			set { this.m_autoSalvar = value; }
		}

		public void Registrar(string id, string acao, bool sucesso, string informacao)
		{
			Nodo registro = new Nodo("registro", "");
			registro.Atributos.Add(new Atributo("id", id));
			registro.Atributos.Add(new Atributo("data", DateTime.Now.ToString("s", CultureInfo.InvariantCulture)));
			registro.Atributos.Add(new Atributo("acao", acao));
			registro.Atributos.Add(new Atributo("sucesso", sucesso.ToString()));
			registro.Valor = informacao;
			this.m_registros.Filhos.Add(registro);
			if (this.m_autoSalvar)
			{
				this.Salvar();
			}
		}

		public void Salvar()
		{
			this.m_registros.SalvaXML(this.m_arquivo);
		}
	}
}
