using System;
using System.Collections.Generic;
using System.IO;
using SymeZa.VSA;
using SymeZa.XML;

namespace SymeZa.Atributos
{
	/// <summary>
	/// The attribute definitions of the system, by the kind of object they belong to ("entidade"
	/// for the library's entities), read once from PastaSistema/Config/Atributos.xml:
	/// &lt;ATRIBUTOS&gt;&lt;DEFINICOES ID="entidade"&gt;&lt;ATRIBUTO ID="Calculated" NOME="Calculado"
	/// TIPO="System.Boolean" VALORPADRAO="True"/&gt;&lt;/DEFINICOES&gt;&lt;/ATRIBUTOS&gt;.
	/// A missing file gives no definitions.
	/// </summary>
	public class GestorAtributos
	{
		private const string ARQUIVO = "Config/Atributos.xml";

		private static GestorAtributos m_gestor;

		private readonly AtributoDefinicaoColecoes m_definicoes = new AtributoDefinicaoColecoes();

		private GestorAtributos()
		{
			string pasta = VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaSistema") as string;
			if (pasta == null || !File.Exists(Path.Combine(pasta, ARQUIVO)))
			{
				return;
			}
			foreach (Nodo grupo in new Nodo(Path.Combine(pasta, ARQUIVO)).Filhos)
			{
				AtributoDefinicaoColecao colecao = new AtributoDefinicaoColecao();
				foreach (Nodo atributo in grupo.Filhos)
				{
					colecao.Add(new AtributoDefinicao(atributo));
				}
				m_definicoes.Add(grupo.Atributos["ID"].Valor, colecao);
			}
		}

		public static GestorAtributos GetGestorAtributos()
		{
			if (m_gestor == null)
			{
				m_gestor = new GestorAtributos();
			}
			return m_gestor;
		}

		public AtributoDefinicaoColecoes Definicoes
		{
			get { return m_definicoes; }
		}
	}

	/// <summary>
	/// The definitions of each kind of object; an unknown kind gives null.
	/// </summary>
	public class AtributoDefinicaoColecoes
	{
		private readonly Dictionary<string, AtributoDefinicaoColecao> m_colecoes =
			new Dictionary<string, AtributoDefinicaoColecao>(StringComparer.InvariantCultureIgnoreCase);

		public AtributoDefinicaoColecao this[string tipo]
		{
			get
			{
				AtributoDefinicaoColecao colecao;
				return m_colecoes.TryGetValue(tipo, out colecao) ? colecao : null;
			}
		}

		internal void Add(string tipo, AtributoDefinicaoColecao colecao)
		{
			m_colecoes[tipo] = colecao;
		}
	}

	/// <summary>
	/// The attribute definitions of one kind of object, in the file's order; an unknown ID gives
	/// null.
	/// </summary>
	public class AtributoDefinicaoColecao
	{
		private readonly List<AtributoDefinicao> m_colecao = new List<AtributoDefinicao>();

		public IEnumerable<AtributoDefinicao> Collection
		{
			get { return m_colecao; }
		}

		public AtributoDefinicao this[string id]
		{
			get { return m_colecao.Find(atributo => string.Compare(atributo.ID, id, true) == 0); }
		}

		internal void Add(AtributoDefinicao atributo)
		{
			m_colecao.Add(atributo);
		}
	}

	/// <summary>
	/// One attribute: its ID, its name and its default value, of the type that TIPO names (text
	/// when there is none).
	/// </summary>
	public class AtributoDefinicao
	{
		internal AtributoDefinicao(Nodo nodo)
		{
			ID = nodo.Atributos["ID"].Valor;
			Nome = nodo.Atributos["NOME"].Valor;
			string tipo = nodo.Atributos["TIPO"].Valor;
			ValorPadrao = tipo == "" ? nodo.Atributos["VALORPADRAO"].Valor
				: Convert.ChangeType(nodo.Atributos["VALORPADRAO"].Valor, Type.GetType(tipo, true), System.Globalization.CultureInfo.InvariantCulture);
		}

		public string ID { get; private set; }

		public string Nome { get; private set; }

		public object ValorPadrao { get; private set; }
	}
}
