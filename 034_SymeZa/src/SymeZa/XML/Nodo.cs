namespace SymeZa.XML
{
	using System;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;
	using System.Xml;
	using Symeza.Cryptography;

	/// <summary>
	/// Um elemento XML: nome, valor (o texto do elemento), atributos e filhos. Aberto de um
	/// arquivo ou de um texto, o nodo e o elemento raiz do documento; o que ele grava e XML
	/// simples, em UTF-8.
	/// </summary>
	public class Nodo
	{
		/// <summary>
		/// Um arquivo cifrado comeca por este caractere, seguido da chave na primeira linha; o
		/// resto e o texto cifrado pelo Cryptographer com essa chave.
		/// </summary>
		private const string MARCA_CIFRADO = ".";

		private string m_nome;
		private string m_valor;
		private Nodo m_pai;
		private readonly AtributosColecao m_atributos = new AtributosColecao();
		private readonly NodosColecao m_filhos;

		/// <summary>
		/// Caminho do arquivo de onde o nodo foi aberto.
		/// </summary>
		internal string dv;

		public Nodo() : this("", "")
		{
		}

		/// <summary>
		/// Nodo vazio que um pool entrega, limpa e preenche de novo.
		/// </summary>
		public Nodo(bool reutilizavel) : this()
		{
		}

		/// <summary>
		/// Abre o arquivo; um arquivo que nao existe da um nodo vazio.
		/// </summary>
		public Nodo(string arquivo) : this()
		{
			this.AbreXML(arquivo);
		}

		public Nodo(string nome, string valor)
		{
			this.m_nome = nome;
			this.m_valor = valor;
			this.m_filhos = new NodosColecao(this);
		}

		public static object CreateInstanceWithPool()
		{
			return new Nodo(true);
		}

		#region Propriedades

		public string Nome
		{
			get { return this.m_nome; }
			set { this.m_nome = value; }
		}

		public string Valor
		{
			get { return this.m_valor; }
			set { this.m_valor = value; }
		}

		public Nodo Pai
		{
			get { return this.m_pai; }
			internal set { this.m_pai = value; }
		}

		/// <summary>
		/// Posicao entre os filhos do pai, ou -1 sem pai.
		/// </summary>
		public int Index
		{
			get { return this.m_pai == null ? -1 : this.m_pai.Filhos.IndexOf(this); }
		}

		/// <summary>
		/// O arquivo de onde o nodo, ou o documento a que ele pertence, foi aberto.
		/// </summary>
		public string CaminhoArquivo
		{
			get
			{
				if (this.dv == null && this.m_pai != null)
				{
					return this.m_pai.CaminhoArquivo;
				}
				return this.dv;
			}
		}

		public AtributosColecao Atributos
		{
			get { return this.m_atributos; }
		}

		public NodosColecao Filhos
		{
			get { return this.m_filhos; }
		}

		#endregion

		#region Metodos

		/// <summary>
		/// Valor do primeiro filho com esse nome, ou vazio.
		/// </summary>
		public string getValorFilho(string nome)
		{
			Nodo filho = this.m_filhos[nome];
			return filho == null ? "" : filho.Valor;
		}

		public void Clear()
		{
			this.m_nome = "";
			this.m_valor = "";
			this.dv = null;
			this.m_atributos.Clear();
			this.m_filhos.Clear();
		}

		/// <summary>
		/// Copia o nodo e toda a sua arvore; a copia nao tem pai.
		/// </summary>
		public Nodo Clone()
		{
			Nodo copia = new Nodo(this.m_nome, this.m_valor);
			copia.dv = this.CaminhoArquivo;
			foreach (Atributo atributo in this.m_atributos.GetArray())
			{
				copia.Atributos.Add(new Atributo(atributo.Nome, atributo.Valor));
			}
			foreach (Nodo filho in this.m_filhos)
			{
				copia.Filhos.Add(filho.Clone());
			}
			return copia;
		}

		/// <summary>
		/// Abre o arquivo no nodo; um arquivo cifrado e decifrado antes. Um arquivo que nao
		/// existe deixa o nodo vazio.
		/// </summary>
		public void AbreXML(string arquivo)
		{
			this.Clear();
			if (!File.Exists(arquivo))
			{
				return;
			}
			XmlDocument documento = new XmlDocument();
			if (Nodo.CheckIfEncrypted(arquivo))
			{
				documento.LoadXml(Nodo.Decrypt(arquivo));
			}
			else
			{
				documento.Load(arquivo);
			}
			this.Carregar(documento.DocumentElement);
			this.dv = arquivo;
		}

		public void AbreStringXML(string xml)
		{
			this.AbreStringXML(xml, false);
		}

		public void AbreStringXML(string xml, bool preservarEspacos)
		{
			this.Clear();
			XmlDocument documento = new XmlDocument();
			documento.PreserveWhitespace = preservarEspacos;
			documento.LoadXml(xml);
			this.Carregar(documento.DocumentElement);
		}

		public void SalvaXML(string arquivo)
		{
			File.WriteAllBytes(arquivo, this.Gravar(false, true));
		}

		/// <summary>
		/// O texto tem a declaracao XML na primeira linha e um elemento por linha.
		/// </summary>
		public string SalvaStringXML()
		{
			return this.SalvaStringXML(false, false);
		}

		/// <summary>
		/// Sem declaracao, o texto pode ser juntado a outro documento; sem indentacao, fica numa
		/// so linha.
		/// </summary>
		public string SalvaStringXML(bool semDeclaracao, bool semIndentacao)
		{
			return Encoding.UTF8.GetString(this.Gravar(semDeclaracao, !semIndentacao));
		}

		private void Carregar(XmlElement elemento)
		{
			this.m_nome = elemento.Name;
			StringBuilder valor = new StringBuilder();
			foreach (XmlAttribute atributo in elemento.Attributes)
			{
				this.m_atributos.Add(new Atributo(atributo.Name, atributo.Value));
			}
			foreach (XmlNode filho in elemento.ChildNodes)
			{
				if (filho is XmlElement)
				{
					Nodo nodo = new Nodo();
					nodo.Carregar((XmlElement) filho);
					this.m_filhos.Add(nodo);
				}
				else if (filho is XmlCharacterData && !(filho is XmlComment))
				{
					valor.Append(filho.Value);
				}
			}
			this.m_valor = valor.ToString();
		}

		private byte[] Gravar(bool semDeclaracao, bool indentar)
		{
			XmlWriterSettings configuracao = new XmlWriterSettings();
			configuracao.Encoding = new UTF8Encoding(false);
			configuracao.OmitXmlDeclaration = semDeclaracao;
			configuracao.Indent = indentar;
			// Linhas em CRLF, como em Windows: quem edita os arquivos de catalogo como texto conta com elas.
			configuracao.NewLineChars = "\r\n";
			configuracao.ConformanceLevel = semDeclaracao ? ConformanceLevel.Fragment : ConformanceLevel.Document;
			using (MemoryStream memoria = new MemoryStream())
			{
				using (XmlWriter escritor = XmlWriter.Create(memoria, configuracao))
				{
					this.Gravar(escritor);
				}
				return memoria.ToArray();
			}
		}

		private void Gravar(XmlWriter escritor)
		{
			escritor.WriteStartElement(this.m_nome);
			foreach (Atributo atributo in this.m_atributos.GetArray())
			{
				escritor.WriteAttributeString(atributo.Nome, atributo.Valor);
			}
			if (!string.IsNullOrEmpty(this.m_valor))
			{
				escritor.WriteString(this.m_valor);
			}
			foreach (Nodo filho in this.m_filhos)
			{
				filho.Gravar(escritor);
			}
			escritor.WriteEndElement();
		}

		#endregion

		#region Arquivos cifrados

		public static bool CheckIfEncrypted(string arquivo)
		{
			using (StreamReader leitor = new StreamReader(arquivo))
			{
				string linha = leitor.ReadLine();
				return linha != null && linha.StartsWith(MARCA_CIFRADO);
			}
		}

		/// <summary>
		/// Decifra um arquivo cifrado e retorna o seu texto; falha se a chave nao o decifra.
		/// </summary>
		public static string Decrypt(string arquivo)
		{
			string texto = File.ReadAllText(arquivo);
			int fimLinha = texto.IndexOf('\n');
			if (!texto.StartsWith(MARCA_CIFRADO) || fimLinha < 0)
			{
				Nodo.ThrowCryptError();
			}
			string chave = texto.Substring(MARCA_CIFRADO.Length, fimLinha - MARCA_CIFRADO.Length).TrimEnd('\r');
			string decifrado = new Cryptographer(chave).Decrypt(texto.Substring(fimLinha + 1).Trim());
			if (decifrado == null)
			{
				Nodo.ThrowCryptError();
			}
			return decifrado;
		}

		public static void ThrowCryptError()
		{
			throw new CryptographicException("O arquivo cifrado nao pode ser decifrado.");
		}

		#endregion
	}
}
