/*
 * Models one entry of the library explorer tree and builds display text from its XML definition.
 * Carregar takes either a reference node or a definition node, loads the definition file when
 * given a reference, and passes the definition to CarregarComum, which copies its attributes into
 * the item. For a root item it also appends the *.group files found in an extra directory. The
 * dimension, drawing and insertion-parameter nodes are looked up lazily through ServicoPegaNodo,
 * only for EntidadeExp items, and then cached. ObterNomeMontado and ResolverAbreviatura fill $…$
 * placeholders from those nodes, and the Checked and Invisible flags are written back into the
 * item's own definition file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Prilavel.RubyMath.Expressions;
using SymeZa.ClassesPadroes;
using SymeZa.ClassesPadroes.ExtensionMethods;
using SymeZa.Comando;
using SymeZa.Componentes;
using SymeZa.Explorador.Unconformities;
using SymeZa.Globalizacao.Medidas;
using SymeZa.Matematica;
using SymeZa.Medidas;
using SymeZa.Notification;
using SymeZa.Referencia.RubyMath;
using SymeZa.Registro;
using SymeZa.Utilitarios;
using SymeZa.VSA;
using SymeZa.XML;

namespace SymeZa.Explorador
{
	/// <summary>
	/// Items sort by OrdemXml through CompareTo. Most state is filled by Carregar or CarregarComum,
	/// and the node properties depend on Pai being set, because ServicoPegaNodo combines the entity
	/// with its groups.
	/// </summary>
	public class ItemExplorador : IComparable<ItemExplorador>
	{
		/// <summary>
		/// CarregarComum sets this field directly rather than through Checado, so loading an item
		/// neither rewrites its file nor fires the navigator trigger.
		/// </summary>
		private bool m_checado;
		private string m_data;
		private string m_def;
		private string m_descricao;
		private string m_diretorio;
		private string m_id;
		private string m_imagem;
		private bool m_invisivel;
		private bool m_modeloInvisivel;
		private bool m_generateItemsNumbers;
		/// <summary>
		/// Cache behind NodoDrawingDimension. While it is null, each read of the property runs the
		/// drawing lookup again.
		/// </summary>
		public Nodo m_nodoDrawingDimension;
		/// <summary>
		/// Cache behind NodoInsertDimension. Once m_tentouPegarNodoInsertDimension is set, a null
		/// here is kept and no new search is made.
		/// </summary>
		public Nodo m_nodoInsertDimension;
		private Nodo m_nodoInsertingParameters;
		private string m_nome;
		private string m_nomeModelo;
		/// <summary>
		/// Built once from NodoInsertDimension on the first read of ObjetoInsertDimension, and kept
		/// after that.
		/// </summary>
		private Dimensao m_objetoInsertDimension;
		private GrupoExp m_pai;
		/// <summary>
		/// Stays null until Tags is first read. Resetar sets it back to null so that the next read
		/// loads the list again.
		/// </summary>
		private List<string> m_tags;
		/// <summary>
		/// Marks that the insertdimension lookup has already run, so a null result is not searched
		/// for on every read.
		/// </summary>
		private bool m_tentouPegarNodoInsertDimension;
		private string m_tooltip;
		private string m_versao;
		/// <summary>
		/// The only key used by CompareTo.
		/// </summary>
		private int m_ordemXml;

		public int OrdemXml
		{
			get { return m_ordemXml; }
			set { m_ordemXml = value; }
		}

		/// <summary>
		/// Created empty by the private constructor, which every public construction goes through.
		/// </summary>
		public ArrayList DimensoesInsercao { get; }

		/// <summary>
		/// Shares m_id with Id, so a write through either property is seen by the other.
		/// </summary>
		[Obsolete("Utilize a propriedade ID")]
		public string Chave
		{
			get { return m_id; }
			set { m_id = value; }
		}

		/// <summary>
		/// Each assignment writes the "Checked" attribute into the definition file and fires the
		/// "MudouImagemNavegador" trigger, even when the value has not changed.
		/// </summary>
		public bool Checado
		{
			get { return m_checado; }
			set
			{
				m_checado = value;
				GravarChecado(value);
			}
		}

		public string Data
		{
			get { return m_data; }
			set { m_data = value; }
		}

		public string Def
		{
			get { return m_def; }
			set { m_def = value; }
		}

		public string Descricao
		{
			get { return m_descricao; }
			set { m_descricao = value; }
		}

		public string Diretorio
		{
			get { return m_diretorio; }
			set { m_diretorio = value; }
		}

		public string Id
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public string Imagem
		{
			get { return m_imagem; }
			set { m_imagem = value; }
		}

		public bool Invisivel
		{
			get { return m_invisivel; }
			set { m_invisivel = value; }
		}

		public bool ModeloInvisivel
		{
			get { return m_modeloInvisivel; }
			set { m_modeloInvisivel = value; }
		}

		public bool GenerateItemsNumbers
		{
			get { return m_generateItemsNumbers; }
			set { m_generateItemsNumbers = value; }
		}

		/// <summary>
		/// The search runs only for EntidadeExp items. BuscarNodoDrawing returns only nodes that
		/// have a "Dimension" child, so a non-null result is always replaced by that child and
		/// cached.
		/// </summary>
		public Nodo NodoDrawingDimension
		{
			get
			{
				if (m_nodoDrawingDimension == null && this is EntidadeExp)
				{
					m_nodoDrawingDimension = BuscarNodoDrawing();
					if (m_nodoDrawingDimension != null && m_nodoDrawingDimension.Filhos.Exists("Dimension"))
					{
						m_nodoDrawingDimension = m_nodoDrawingDimension.Filhos["Dimension"];
					}
				}
				return m_nodoDrawingDimension;
			}
		}

		/// <summary>
		/// Searches once per reset. Non-entity items record the attempt and keep returning null
		/// until Resetar clears the flag.
		/// </summary>
		public Nodo NodoInsertDimension
		{
			get
			{
				if (!m_tentouPegarNodoInsertDimension)
				{
					if (this is EntidadeExp)
					{
						m_nodoInsertDimension = ServicoPegaNodo.Instance.PegaNodo(this, "insertdimension",
						                                                          eTipoBusca.CombinarEntidadeComGrupos);
					}
					m_tentouPegarNodoInsertDimension = true;
				}
				return m_nodoInsertDimension;
			}
		}

		/// <summary>
		/// Unlike NodoInsertDimension, a null result is not remembered, so every read repeats the
		/// lookup until a node is found.
		/// </summary>
		public Nodo NodoInsertingParameters
		{
			get
			{
				if (m_nodoInsertingParameters == null && this is EntidadeExp)
				{
					m_nodoInsertingParameters = ServicoPegaNodo.GetServicoPegaNodo()
						.PegaNodo(this, "insertingParameters", eTipoBusca.CombinarEntidadeComGrupos);
				}
				return m_nodoInsertingParameters;
			}
		}

		public string Nome
		{
			get { return m_nome; }
			set { m_nome = value; }
		}

		public string NomeModelo
		{
			get { return m_nomeModelo; }
			set { m_nomeModelo = value; }
		}

		/// <summary>
		/// The getter assigns through the setter, so a value set from outside is returned as-is and
		/// never rebuilt from the node.
		/// </summary>
		public Dimensao ObjetoInsertDimension
		{
			get
			{
				if (m_objetoInsertDimension == null && NodoInsertDimension != null)
				{
					ObjetoInsertDimension = new Dimensao(NodoInsertDimension);
				}
				return m_objetoInsertDimension;
			}
			set { m_objetoInsertDimension = value; }
		}

		public GrupoExp Pai
		{
			get { return m_pai; }
			set { m_pai = value; }
		}

		public GrupoExp PaiLink { get; set; }

		/// <summary>
		/// True only when an insertingParameters node exists and has a WIZARDDEFINITION child.
		/// </summary>
		public bool PossuiInsercaoDiferenciada
		{
			get
			{
				return NodoInsertingParameters != null && NodoInsertingParameters.Filhos.Exists("WIZARDDEFINITION");
			}
		}

		/// <summary>
		/// Reads NodoInsertDimension directly. ObterNomeMontado(Dimensao, bool) checks for the same
		/// child on a clone that has been completed with parent data.
		/// </summary>
		public bool PossuiProposedValues
		{
			get
			{
				return NodoInsertDimension != null
				       && NodoInsertDimension.Filhos["PROPOSEDVALUES"] != null;
			}
		}

		/// <summary>
		/// Loaded on the first read: this item's tags first, then those of each ancestor up to the
		/// root.
		/// </summary>
		public List<string> Tags
		{
			get
			{
				if (m_tags == null)
				{
					m_tags = LoadTagsList();
				}
				return m_tags;
			}
		}

		public string Tooltip
		{
			get { return m_tooltip; }
			set { m_tooltip = value; }
		}

		public string Versao
		{
			get { return m_versao; }
			set { m_versao = value; }
		}

		/// <summary>
		/// Chains to the private constructor first, so DimensoesInsercao and Imagem are initialised
		/// before Pai is set.
		/// </summary>
		public ItemExplorador(GrupoExp pai) : this()
		{
			Pai = pai;
		}

		private ItemExplorador()
		{
			DimensoesInsercao = new ArrayList();
			// Starts as empty text rather than null, which holds until CarregarComum sets the icon
			// path.
			m_imagem = string.Empty;
		}

		/// <summary>
		/// Writes only the "Invisible" attribute in the definition file. The in-memory Invisivel
		/// property is left unchanged.
		/// </summary>
		public void GravarInvisivel(bool estado)
		{
			GravarAtributo("Invisible", estado);
		}

		/// <summary>
		/// Returns empty text when nome is empty or no node is given. Each placeholder family is
		/// tested and replaced in a fixed order: width, height, depth, text, then the proposed
		/// forms. The patterns ignore case. For example, "Door $w$x$H$" with width "600" and height
		/// "2100" becomes "Door 600x2100". The result is trimmed.
		/// </summary>
		public string ObterNomeMontado(string nome, Nodo nodoInsertDimension)
		{
			if (string.IsNullOrEmpty(nome) || (nodoInsertDimension == null))
			{
				return string.Empty;
			}

			var retorno = nome;
			// The raw forms insert the attribute text exactly as stored, without formula
			// resolution or unit formatting.
			if (PadraoW.IsMatch(retorno))
			{
				retorno = PadraoW.Replace(retorno, nodoInsertDimension.Atributos["width"].Valor);
			}
			if (PadraoWidth.IsMatch(retorno))
			{
				retorno = PadraoWidth.Replace(retorno, nodoInsertDimension.Atributos["width"].Valor);
			}
			if (PadraoUW.IsMatch(retorno))
			{
				// The "u" and "user" forms pass the raw value through formula resolution and
				// convert it to the user's display format. If no current document exists,
				// ObterValorGlobalizado returns an empty text.
				retorno = PadraoUW.Replace(retorno,
				                           ObterValorGlobalizado(nodoInsertDimension.Atributos["width"].Valor));
			}
			if (PadraoUserWidth.IsMatch(retorno))
			{
				retorno = PadraoUserWidth.Replace(retorno,
				                                  ObterValorGlobalizado(nodoInsertDimension.Atributos["width"].Valor));
			}

			if (PadraoH.IsMatch(retorno))
			{
				retorno = PadraoH.Replace(retorno, nodoInsertDimension.Atributos["height"].Valor);
			}
			if (PadraoHeight.IsMatch(retorno))
			{
				retorno = PadraoHeight.Replace(retorno, nodoInsertDimension.Atributos["height"].Valor);
			}
			if (PadraoUH.IsMatch(retorno))
			{
				retorno = PadraoUH.Replace(retorno,
				                           ObterValorGlobalizado(nodoInsertDimension.Atributos["height"].Valor));
			}
			if (PadraoUserHeight.IsMatch(retorno))
			{
				retorno = PadraoUserHeight.Replace(retorno,
				                                   ObterValorGlobalizado(nodoInsertDimension.Atributos["height"]
				                                                                            .Valor));
			}

			if (PadraoD.IsMatch(retorno))
			{
				retorno = PadraoD.Replace(retorno, nodoInsertDimension.Atributos["depth"].Valor);
			}
			if (PadraoDepth.IsMatch(retorno))
			{
				retorno = PadraoDepth.Replace(retorno, nodoInsertDimension.Atributos["depth"].Valor);
			}
			if (PadraoUD.IsMatch(retorno))
			{
				retorno = PadraoUD.Replace(retorno,
				                           ObterValorGlobalizado(nodoInsertDimension.Atributos["depth"].Valor));
			}
			if (PadraoUserDepth.IsMatch(retorno))
			{
				retorno = PadraoUserDepth.Replace(retorno,
				                                  ObterValorGlobalizado(nodoInsertDimension.Atributos["depth"].Valor));
			}

			// $text$ is taken only from the given node's own "text" attribute, with no lookup in
			// parent nodes, unlike in ResolverAbreviatura.
			if (PadraoText.IsMatch(retorno))
			{
				retorno = PadraoText.Replace(retorno, nodoInsertDimension.Atributos["text"].Valor);
			}

			// The proposed placeholders are filled only when the node is a PROPOSEDVALUE.
			// Otherwise they stay in the name as written.
			retorno = ObterNomeMontado_ValorProposto(retorno, nodoInsertDimension);
			return retorno.Trim();
		}

		/// <summary>
		/// Does nothing unless the definition has a DIRECTORY attribute. The directory is resolved
		/// under the library folder, or under the default library folder when no library is known,
		/// and is searched for *.group files.
		/// </summary>
		private void AdicionarBibliotecasExtras(Nodo nodo, Nodo nodoDef, Biblioteca biblioteca)
		{
			if (!nodoDef.Atributos.Exists("DIRECTORY"))
			{
				return;
			}

			var caminhoPasta = biblioteca != null
				                   ? biblioteca.CaminhoPasta
				                   : ExploradorCtrl.GetExploradorCtrl().PastaDaBiblioteca;
			var caminhoCompleto = Path.Combine(caminhoPasta, nodoDef.Atributos["DIRECTORY"].Valor);

			var directoryInfo = new DirectoryInfo(caminhoCompleto);
			var files = directoryInfo.GetFiles("*.group");

			AdicionarBibliotecasExtras(files, nodo, nodoDef);
		}

		/// <summary>
		/// Each file that passes the catalog manifest check and loads from the buffer becomes an
		/// EXPLORERITEM of TYPE "group" in the definition's EXPLORERITEMCOLLECTION. For example,
		/// Kitchen.group gets ID "Kitchen" and DEF "Kitchen.group".
		/// </summary>
		private void AdicionarBibliotecasExtras(FileInfo[] files, Nodo nodo, Nodo nodoDef)
		{
			foreach (var file in files)
			{
				if (!Indexador.Instance.CatalogManifestEhValido(file.FullName))
				{
					continue;
				}
				var nodoGroup = BufferXML.Instance.PegaNodo(file.FullName);

				// Files are skipped, not added, when the definition has no EXPLORERITEMCOLLECTION.
				// The test repeats for each file.
				if (nodoGroup == null || !nodoDef.Filhos.Exists("EXPLORERITEMCOLLECTION"))
				{
					continue;
				}

				var nodoNovo = new Nodo("EXPLORERITEM", string.Empty);
				nodoNovo.Atributos.Add(new Atributo("TYPE", "group"));
				nodoNovo.Atributos.Add(new Atributo("ID", Path.GetFileNameWithoutExtension(file.FullName)));
				nodoNovo.Atributos.Add(new Atributo("DEF", file.Name));
				nodoDef.Filhos["EXPLORERITEMCOLLECTION"].Filhos.Add(nodoNovo);
			}
		}

		/// <summary>
		/// First uses the item's Drawing node if it holds a Dimension directly. Otherwise it takes
		/// that node's ID and scans the Drawings node for the first child with the same ID,
		/// compared ignoring case, that has a Dimension. Returns null when neither step finds one.
		/// </summary>
		private Nodo BuscarNodoDrawing()
		{
			var nodo =
				ServicoPegaNodo.GetServicoPegaNodo().PegaNodo(this, "Drawing", eTipoBusca.CombinarEntidadeComGrupos);
			if (nodo != null)
			{
				Atributo atributo;

				if (nodo.Filhos.Exists("Dimension"))
				{
					return nodo;
				}
				if (nodo.Atributos.TryGet("ID", out atributo))
				{
					var idDesenho = atributo.Valor;
					nodo = ServicoPegaNodo.Instance.PegaNodo(this, "Drawings", eTipoBusca.CombinarEntidadeComGrupos);
					foreach (Nodo filho in nodo.Filhos)
					{
						if (filho.Atributos.TryGet("ID", out atributo)
						    && string.Compare(idDesenho, atributo.Valor, true) == 0
						    && filho.Filhos.Exists("Dimension"))
						{
							return filho;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Only PROPOSEDVALUE nodes can match. Each of WIDTH, HEIGHT and DEPTH that is present must
		/// pass ValorEqual against the matching measure of dimensao, with 2f as the third argument.
		/// An absent attribute places no limit on that measure.
		/// </summary>
		private bool EhDimensaoCompativel(Dimensao dimensao, Nodo nodoDimensao)
		{
			// Apenas os 'ProposedValue' que poderão utilizar as variáveis da dimensão.
			if (Str.Compara(nodoDimensao.Nome, "PROPOSEDVALUE"))
			{
				Atributo atributo;
				if (nodoDimensao.Atributos.TryGet("WIDTH", out atributo))
				{
					var valor = Converte.ToSingle(atributo.Valor);
					if (!FuncoesMatematicas.ValorEqual(valor, dimensao.Largura, 2f))
					{
						return false;
					}
				}
				if (nodoDimensao.Atributos.TryGet("HEIGHT", out atributo))
				{
					var valor = Converte.ToSingle(atributo.Valor);
					if (!FuncoesMatematicas.ValorEqual(valor, dimensao.Altura, 2f))
					{
						return false;
					}
				}
				if (nodoDimensao.Atributos.TryGet("DEPTH", out atributo))
				{
					var valor = Converte.ToSingle(atributo.Valor);
					if (!FuncoesMatematicas.ValorEqual(valor, dimensao.Profundidade, 2f))
					{
						return false;
					}
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// The system folder comes from the VSA item "PastaSistema" looked up by this item's Id. A
		/// non-string or null result ends the method without writing anything.
		/// </summary>
		private void GravarAtributo(string atributo, bool estado)
		{
			var caminhoSistema = ExploradorCtrl.GetExploradorCtrl()
			                                   .ObterInstanciaObjetoVsaItem("PastaSistema", Id) as string;

			if (caminhoSistema == null)
			{
				return;
			}

			// The flag is written into the item's own definition file, found at system folder +
			// parent directories (none for the root group) + Def. If the VSA item has no system
			// folder or the file is missing, nothing is saved.
			var caminho = Path.Combine(ObterCaminhoPai(Pai) ?? string.Empty, Def);

			caminho = Path.Combine(caminhoSistema, caminho);

			if (File.Exists(caminho))
			{
				var nodo = new Nodo(caminho);

				if (nodo != null)
				{
					// A missing attribute is created with "N" and then set below, so after saving
					// the attribute always exists as "Y" or "N". The whole node is written back to
					// the same file.
					Atributo at = null;

					if (nodo.Atributos.Exists(atributo))
					{
						at = nodo.Atributos[atributo];
					}
					else
					{
						at = new Atributo(atributo, "N");
						nodo.Atributos.Add(at);
					}

					at.Valor = estado
						           ? "Y"
						           : "N";
					nodo.SalvaXML(caminho);
				}
			}
		}

		/// <summary>
		/// The trigger fires even when GravarAtributo found no folder or file and saved nothing.
		/// </summary>
		private void GravarChecado(bool estado)
		{
			GravarAtributo("Checked", estado);
			GestorComandos.GetGestorComandos().DispararGatilho("MudouImagemNavegador");
		}

		private List<string> LoadTagsList()
		{
			var retorno = new List<string>();
			LoadTagsListFromEntry(retorno, this);
			return retorno;
		}

		/// <summary>
		/// For each level it finds the parent group's file through the index entry for the parent's
		/// Id. It then finds the EXPLORERITEM whose ID matches the item's Id, ignoring case, adds
		/// its Tags split on ';' and recurses with the parent. For example, "wood;oak" adds "wood"
		/// and "oak", and "a;;b" also adds an empty tag. Duplicates across levels are kept.
		/// </summary>
		private void LoadTagsListFromEntry(List<string> list, ItemExplorador itemExplorador)
		{
			if (itemExplorador == null || itemExplorador.Pai == null)
			{
				return;
			}

			var entry = Indexador.Instance.Entradas[itemExplorador.Pai.Id];

			if (entry == null)
			{
				return;
			}

			var buffer = BufferXML.GetBufferXML();
			var nodo = buffer.PegaNodo(entry.Arquivo);

			// Recursion stops, and the ancestors are not visited, when the entry is missing or the
			// file is not a GROUP or has no collection.
			if (nodo == null || !nodo.Nome.Equals("GROUP", StringComparison.InvariantCultureIgnoreCase))
			{
				return;
			}
			var itemCollection = nodo.Filhos["EXPLORERITEMCOLLECTION"];
			if (itemCollection == null)
			{
				return;
			}
			foreach (var item in itemCollection.Filhos)
			{
				if (!item.Atributos["ID"].Valor.Equals(itemExplorador.Id, StringComparison.InvariantCultureIgnoreCase))
				{
					continue;
				}
				if (!item.Atributos.Exists("Tags"))
				{
					break;
				}
				var strTags = item.Atributos["Tags"].Valor;
				if (string.IsNullOrEmpty(strTags))
				{
					break;
				}
				foreach (var tag in strTags.Split(';'))
				{
					list.Add(tag);
				}
				break;
			}

			LoadTagsListFromEntry(list, itemExplorador.Pai);
		}

		/// <summary>
		/// Joins directories from the root group down to pai. For example, a root with Diretorio
		/// "Lib" and a child "Doors" gives Path.Combine("Lib", "Doors"). Returns null for a null
		/// pai.
		/// </summary>
		private string ObterCaminhoPai(GrupoExp pai)
		{
			if (pai == null)
			{
				return null;
			}
			var caminho = pai.Diretorio;
			if (pai.Pai != null)
			{
				caminho = Path.Combine(ObterCaminhoPai(pai.Pai), caminho);
			}
			return caminho;
		}

		/// <summary>
		/// Nodes that are not a PROPOSEDVALUE are returned untouched, so this adds nothing for a
		/// plain insertdimension node.
		/// </summary>
		private string ObterNomeMontado_ValorProposto(string nome, Nodo nodoInsertDimension)
		{
			if (!nodoInsertDimension.Nome.Equals("PROPOSEDVALUE", StringComparison.OrdinalIgnoreCase))
			{
				return nome;
			}
			var retorno = nome;
			if (ProposedWidth.IsMatch(retorno))
			{
				retorno = ProposedWidth.Replace(retorno, nodoInsertDimension.Atributos["width"].Valor);
			}
			if (ProposedHeight.IsMatch(retorno))
			{
				retorno = ProposedHeight.Replace(retorno, nodoInsertDimension.Atributos["height"].Valor);
			}
			if (ProposedDepth.IsMatch(retorno))
			{
				retorno = ProposedDepth.Replace(retorno, nodoInsertDimension.Atributos["depth"].Valor);
			}
			return retorno;
		}

		/// <summary>
		/// Resolves the value as a formula against the current document, converts the result to a
		/// single, and formats it in the user's unit format. Without a current document it returns
		/// empty text, so the placeholder is replaced by nothing.
		/// </summary>
		private string ObterValorGlobalizado(string valor)
		{
			var documento =
				VSARuntime.GetRuntime().ObterInstanciaObjeto("DocumentoAtual")
				as IContext;

			if (documento != null)
			{
				var resolucao = Ruby.Resolve(valor, documento);
				return GestorMedidas.GetGestorMedidas().ConverterParaFormatoUsuario(Converte.ToSingle(resolucao));
			}
			return string.Empty;
		}

		/// <summary>
		/// First removes whole "@(…)" groups, balancing nested parentheses, and then removes any
		/// remaining #…#, $…$, %…%, @…@ or !…! span with lazy matching. For example, "Door $xyz$
		/// 600" becomes "Door  600", keeping both spaces.
		/// </summary>
		private string RemoverAbreviaturasNaoMontadas(string retorno)
		{
			// Each pass removes one "@(" group and searches again from the start, so nested or
			// repeated groups are all removed. If no closing parenthesis follows, fim stays -1 and
			// the search stops there, leaving the rest as it is: no later "@(" can be closed
			// either.
			for (var inicio = retorno.IndexOf("@("); inicio >= 0; inicio = retorno.IndexOf("@("))
			{
				var fim = -1;

				if (inicio >= 0)
				{
					var abres = new List<int>();

					// Tracing "A@(x(y))B": inicio is 1, the opens at 2 and 4 are closed by 6 and
					// 7, so fim is 7 and Remove(1, 7) leaves "AB".
					for (var i = inicio; i < retorno.Length; i++)
					{
						if (retorno[i] == '(')
						{
							abres.Add(i);
						}
						else if (retorno[i] == ')')
						{
							fim = i;
							if (abres.Count > 0)
							{
								abres.RemoveAt(0);
							}
							if (abres.Count == 0)
							{
								break;
							}
						}
					}
				}

				// A close must have been found after inicio. Otherwise the loop ends rather than
				// searching the same "@(" forever.
				if (inicio >= 0 && fim > inicio)
				{
					retorno = retorno.Remove(inicio, fim + 1 - inicio);
				}
				else
				{
					break;
				}
			}

			// Abreviaturas não montadas
			retorno = Regex.Replace(retorno, @"\#.+?\#|\$.+?\$|\%.+?\%|\@.+?\@|\!.+?\!", "");

			return retorno;
		}

		/// <summary>
		/// A null node is ignored. Otherwise the formulas are resolved on the node in place, which
		/// is why ResolverAbreviatura passes a clone.
		/// </summary>
		private void ProcessarDimensoes(Nodo nodoDimensao)
		{
			if (nodoDimensao == null)
			{
				return;
			}
			ProcessarFormulas(nodoDimensao);
		}

		/// <summary>
		/// Resolves WIDTH, HEIGHT and DEPTH on this node, then recurses into MIN and MAX children,
		/// which get the same treatment and their own MIN and MAX, if any.
		/// </summary>
		private void ProcessarFormulas(Nodo nodoDimensao)
		{
			// Width, Height e Depth
			ProcessarFormulas_ProcessarComponente(nodoDimensao, "WIDTH");
			ProcessarFormulas_ProcessarComponente(nodoDimensao, "HEIGHT");
			ProcessarFormulas_ProcessarComponente(nodoDimensao, "DEPTH");

			Nodo nodoAux;
			// Min
			if (nodoDimensao.Filhos.TryGet("MIN", out nodoAux))
			{
				ProcessarFormulas(nodoAux);
			}

			// Max
			if (nodoDimensao.Filhos.TryGet("MAX", out nodoAux))
			{
				ProcessarFormulas(nodoAux);
			}
		}

		/// <summary>
		/// Numeric values are left alone. Any other value is upper-cased and replaced by its
		/// resolution against the current document.
		/// </summary>
		private void ProcessarFormulas_ProcessarComponente(Nodo nodoDimensao, string componente)
		{
			if (nodoDimensao == null)
			{
				return;
			}
			Atributo atributo;
			if (!nodoDimensao.Atributos.TryGet(componente, out atributo))
			{
				return;
			}
			var valor = atributo.Valor;
			if (Str.IsNumber(valor))
			{
				return;
			}
			valor = Str.ToUpper(valor);
			atributo.Valor =
				Ruby.Resolve(valor,
				             (IContext) VSARuntime.GetRuntime().ObterInstanciaObjeto("DocumentoAtual"));
		}

		/// <summary>
		/// False as soon as this group or any ancestor has ModeloInvisivel set. The recursion walks
		/// Pai up to the root.
		/// </summary>
		private bool PaiEhVisivel(GrupoExp parent)
		{
			if (parent.ModeloInvisivel)
			{
				return false;
			}

			return !(parent.Pai != null && !PaiEhVisivel(parent.Pai));
		}

		/// <summary>
		/// The library comes from the libraryId attribute, or else from ObterBiblioteca by the
		/// node's Id. The folder is the node file's directory plus the parent's Diretorio when that
		/// file exists and there is a parent; otherwise it is the library folder, or the default
		/// library folder when no library was found.
		/// </summary>
		public Nodo Carregar(Nodo nodo)
		{
			Biblioteca biblioteca = null;
			var valor = nodo.Atributos["Id"].Valor;
			Atributo atributo;
			if (nodo.Atributos.TryGet("libraryId", out atributo))
			{
				biblioteca = ExploradorCtrl.Instance.Bibliotecas[atributo.Valor];
			}

			if (biblioteca == null)
			{
				biblioteca = ExploradorCtrl.Instance.ObterBiblioteca(valor);
			}

			string caminhoPasta;
			if (File.Exists(nodo.CaminhoArquivo) && Pai != null)
			{
				caminhoPasta = Path.Combine(Path.GetDirectoryName(nodo.CaminhoArquivo), Pai.Diretorio);
			}
			else if (biblioteca == null)
			{
				caminhoPasta = ExploradorCtrl.Instance.PastaDaBiblioteca;
			}
			else
			{
				caminhoPasta = biblioteca.CaminhoPasta;
			}

			try
			{
				Nodo nodoDef = null;

				// An "exploreritem" node is only a reference. The definition file named by "def"
				// is loaded from the folder and returned. Any other node is treated as the
				// definition itself, and Id is not set from it.
				if (string.Compare(nodo.Nome, "exploreritem", ignoreCase: true) == 0)
				{
					var nomeDef = nodo.Atributos["def"];
					nodoDef = BufferXML.Instance.PegaNodo(Path.Combine(caminhoPasta, nomeDef.Valor));
					Def = nomeDef.Valor;

					// Only a root item, one with no parent, gets the extra *.group entries added
					// to its definition.
					if (Pai == null)
					{
						AdicionarBibliotecasExtras(nodo, nodoDef, biblioteca);
					}

					Id = valor;
					CarregarComum(nodoDef);
					return nodoDef;
				}
				CarregarComum(nodo);
				return nodo;
			}
			catch (Exception exception)
			{
				var unconformity = new TryLoadItemLibrarySysUnconformity(exception, this);
				unconformity.ItemPath = Path.Combine(caminhoPasta, nodo.Atributos["def"].Valor);
				unconformity.ParentPath = ExploradorCtrl.GetExploradorCtrl().GetCaminhoCompleto(Pai, false);
				unconformity.FilePath = nodo.CaminhoArquivo;

				Notificator.GetNotificator().SendUnconformityNotification(unconformity);
				unconformity = null;
				return null;
			}
		}

		/// <summary>
		/// Diretorio is set before the icon is resolved because ObterCaminhoImagem combines it into
		/// the image path. The three flags count any value that IsNo does not accept as true.
		/// </summary>
		public void CarregarComum(Nodo nodo)
		{
			Nome = nodo.Atributos["name"].Valor;
			Diretorio = nodo.Atributos["directory"].Valor;
			Atributo atributo;
			if (nodo.Atributos.TryGet("tooltip", out atributo))
			{
				Tooltip = atributo.Valor;
			}

			var valor = VSARuntime.GetRuntime().ProcessarVariaveisVSA(nodo.Atributos["icon"].Valor);
			Imagem = ObterCaminhoImagem(valor, nodo.CaminhoArquivo);

			if (nodo.Atributos.TryGet("invisible", out atributo))
			{
				Invisivel = !atributo.Valor.IsNo();
			}

			if (nodo.Atributos.TryGet("modelInvisible", out atributo))
			{
				ModeloInvisivel = !atributo.Valor.IsNo();
			}

			if (nodo.Atributos.TryGet("generateitemsnumbers", out atributo))
			{
				GenerateItemsNumbers = !atributo.Valor.IsNo();
			}

			Versao = nodo.Atributos["version"].Valor;
			Data = nodo.Atributos["date"].Valor;
			NomeModelo = nodo.Atributos["modelname"].Valor;
			Descricao = PegaDescricao(nodo);

			// Writes the field, not Checado, so loading does not save back to the file or fire the
			// trigger.
			if (nodo.Atributos.TryGet("Checked", out atributo))
			{
				m_checado = StringExtension.IsYes(atributo.Valor);
			}
		}

		/// <summary>
		/// True when any of Width, Height or Depth is present with text other than exactly "0". So
		/// "0.0" or an empty value also counts as valid, and an item with none of them is not.
		/// </summary>
		public bool NodoInsertDimensionEhValido()
		{
			if (NodoInsertDimension == null)
			{
				return false;
			}
			var retorno = false;

			Atributo atributo;
			if (NodoInsertDimension.Atributos.TryGet("Width", out atributo) && string.Compare(atributo.Valor, "0", true) != 0)
			{
				return true;
			}
			if (NodoInsertDimension.Atributos.TryGet("Height", out atributo) && string.Compare(atributo.Valor, "0", true) != 0)
			{
				return true;
			}
			if (NodoInsertDimension.Atributos.TryGet("Depth", out atributo) && string.Compare(atributo.Valor, "0", true) != 0)
			{
				return true;
			}
			return retorno;
		}

		/// <summary>
		/// Without a parent, or when the parent path is empty, the result is that null or empty
		/// value and Diretorio is not appended.
		/// </summary>
		public string ObterCaminhoCompleto()
		{
			var caminho = ObterCaminhoPai(Pai);
			if (!string.IsNullOrEmpty(caminho))
			{
				caminho = Path.Combine(caminho, Diretorio);
			}
			return caminho;
		}

		public string ObterNomeMontado()
		{
			return ObterNomeMontado(ObjetoInsertDimension);
		}

		public string ObterNomeMontado(Dimensao dimensao)
		{
			return ObterNomeMontado(dimensao, false);
		}

		/// <summary>
		/// Works on a clone that has been completed with parent data. Without PROPOSEDVALUES the
		/// name comes from the given dimension, only when usarDimensao is true, or else from the
		/// clone. With PROPOSEDVALUES it uses the proposed value that BuscarProposedValido finds.
		/// Failing that, it uses the clone, and if that gives empty text, the first proposed value.
		/// Returns Nome when there is no insert dimension.
		/// </summary>
		public string ObterNomeMontado(Dimensao dimensao, bool usarDimensao)
		{
			if (NodoInsertDimension != null)
			{
				var clonado = NodoInsertDimension.Clone();
				ServicoPegaNodo.GetServicoPegaNodo().CompletarNodosFilhosComPai(clonado);

				var nodo = clonado.Filhos["PROPOSEDVALUES"];
				if (nodo == null)
				{
					if (usarDimensao && dimensao != null)
					{
						return ObterNomeMontado(Nome, dimensao.SalvarParaNodo(true, true));
					}
					return ObterNomeMontado(Nome, clonado);
				}
				// Both Dimensao instances are disposed before the name is returned from inside the
				// using blocks.
				using (var idiClonado = new Dimensao(clonado))
				{
					using (var dimEncontrada = idiClonado.BuscarProposedValido(dimensao))
					{
						if (dimEncontrada != null)
						{
							return ObterNomeMontado(Nome, dimEncontrada.SalvarParaNodo());
						}

						var arrNome = ObterNomeMontado(Nome, clonado);
						if (string.IsNullOrEmpty(arrNome) && (nodo.Filhos.Count > 0))
						{
							return ObterNomeMontado(Nome, nodo.Filhos[0]);
						}

						return arrNome;
					}
				}
			}
			return Nome;
		}

		public void Resetar()
		{
			// Clearing the flag makes the next read of NodoInsertDimension search again. The
			// cached ObjetoInsertDimension is not touched here.
			m_tentouPegarNodoInsertDimension = false;
			// Reading Tags here loads the list if it has not been loaded yet, only to clear it.
			// The list is then dropped, so the next read of Tags loads it again.
			if (Tags != null)
			{
				Tags.Clear();
			}
			m_tags = null;
		}

		/// <summary>
		/// Resolves the icon under the definition file's directory plus Diretorio. For example,
		/// file Lib\cat.xml, Diretorio "Doors" and icon "door.png" give Lib\Doors\door.png. Without
		/// a file path the icon name is returned as given.
		/// </summary>
		protected virtual string ObterCaminhoImagem(string imageName, string caminhoArquivo)
		{
			if (!string.IsNullOrEmpty(caminhoArquivo))
			{
				var caminhoCompleto = Path.Combine(Path.GetDirectoryName(caminhoArquivo), Diretorio);
				return Path.Combine(caminhoCompleto, imageName);
			}
			return imageName;
		}

		public string ResolverAbreviatura(string textoBase, Nodo nodoBase)
		{
			return ResolverAbreviatura(textoBase, nodoBase, null);
		}

		/// <summary>
		/// With no base node it only strips unresolved placeholders. Otherwise width, height and
		/// depth come from nodoBase, falling back to dimensaoInsercao when empty, and the results
		/// are substituted family by family before the leftovers are stripped.
		/// </summary>
		public string ResolverAbreviatura(string textoBase, Nodo nodoBase, Nodo dimensaoInsercao)
		{
			if (nodoBase == null)
			{
				return RemoverAbreviaturasNaoMontadas(textoBase);
			}

			var retorno = (string) textoBase.Clone();

			var textPattern = Regex.Escape("$text$");
			var widthPattern = Regex.Escape("$width$");
			var heightPattern = Regex.Escape("$height$");
			var depthPattern = Regex.Escape("$depth$");
			var wPattern = Regex.Escape("$w$");
			var hPattern = Regex.Escape("$h$");
			var dPattern = Regex.Escape("$d$");
			var dimensionPattern = Regex.Escape("D."); // D.[NOME_COMP]
			var uwPattern = Regex.Escape("$uw$");
			var uhPattern = Regex.Escape("$uh$");
			var udPattern = Regex.Escape("$ud$");
			var userWidthPattern = Regex.Escape("$userwidth$");
			var userHeightPattern = Regex.Escape("$userheight$");
			var userDepthPattern = Regex.Escape("$userdepth$");
			var insertWidthPattern = Regex.Escape("$insertwidth$");
			var insertHeightPattern = Regex.Escape("$insertheight$");
			var insertDepthPattern = Regex.Escape("$insertdepth$");
			var proposedWidthPattern = Regex.Escape("$ProposedWidth$");
			var proposedHeightPattern = Regex.Escape("$ProposedHeight$");
			var proposedDepthPattern = Regex.Escape("$ProposedDepth$");

			var width = nodoBase.Atributos["width"].Valor;
			// The proposed forms use these values taken before the fallback, so $ProposedWidth$
			// becomes empty when nodoBase has no width, even if dimensaoInsercao has one.
			var pWidth = width;
			if (string.IsNullOrEmpty(width) && dimensaoInsercao != null)
			{
				width = dimensaoInsercao.Atributos["width"].Valor;
			}

			var height = nodoBase.Atributos["height"].Valor;
			var pHeight = height;
			if (string.IsNullOrEmpty(height) && dimensaoInsercao != null)
			{
				height = dimensaoInsercao.Atributos["height"].Valor;
			}

			var depth = nodoBase.Atributos["depth"].Valor;
			var pDepth = depth;
			if (string.IsNullOrEmpty(depth) && dimensaoInsercao != null)
			{
				depth = dimensaoInsercao.Atributos["depth"].Valor;
			}

			if (Regex.IsMatch(retorno, proposedWidthPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$ProposedWidth$", pWidth);
			}

			if (Regex.IsMatch(retorno, proposedHeightPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$ProposedHeight$", pHeight);
			}

			if (Regex.IsMatch(retorno, proposedDepthPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$ProposedDepth$", pDepth);
			}

			if (Regex.IsMatch(retorno, wPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$w$", width);
			}
			if (Regex.IsMatch(retorno, widthPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$width$", width);
			}
			if (Regex.IsMatch(retorno, uwPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$uw$", ObterValorGlobalizado(width));
			}
			if (Regex.IsMatch(retorno, userWidthPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$userwidth$", ObterValorGlobalizado(width));
			}

			if (Regex.IsMatch(retorno, hPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$h$", height);
			}
			if (Regex.IsMatch(retorno, heightPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$height$", height);
			}
			if (Regex.IsMatch(retorno, uhPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$uh$", ObterValorGlobalizado(height));
			}
			if (Regex.IsMatch(retorno, userHeightPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$userheight$", ObterValorGlobalizado(height));
			}

			if (Regex.IsMatch(retorno, dPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$d$", depth);
			}
			if (Regex.IsMatch(retorno, depthPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$depth$", depth);
			}
			if (Regex.IsMatch(retorno, udPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$ud$", ObterValorGlobalizado(depth));
			}
			if (Regex.IsMatch(retorno, userDepthPattern, RegexOptions.IgnoreCase))
			{
				retorno = retorno.Substituir("$userdepth$", ObterValorGlobalizado(depth));
			}

			// The resolved clone of NodoInsertDimension only decides whether the replacement
			// happens. The value inserted is the width taken from nodoBase above, formatted for
			// the user.
			if (Regex.IsMatch(retorno, insertWidthPattern, RegexOptions.IgnoreCase))
			{
				var dim = NodoInsertDimension.Clone();
				ProcessarDimensoes(dim);

				if (dim.Atributos.Exists("WIDTH"))
				{
					retorno = retorno.Substituir("$insertwidth$", ObterValorGlobalizado(width));
				}
			}

			if (Regex.IsMatch(retorno, insertHeightPattern, RegexOptions.IgnoreCase))
			{
				var dim = NodoInsertDimension.Clone();
				ProcessarDimensoes(dim);

				if (dim.Atributos.Exists("HEIGHT"))
				{
					retorno = retorno.Substituir("$insertheight$", ObterValorGlobalizado(height));
				}
			}

			if (Regex.IsMatch(retorno, insertDepthPattern, RegexOptions.IgnoreCase))
			{
				var dim = NodoInsertDimension.Clone();
				ProcessarDimensoes(dim);

				if (dim.Atributos.Exists("DEPTH"))
				{
					retorno = retorno.Substituir("$insertdepth$", ObterValorGlobalizado(depth));
				}
			}

			// Any "D." in the text, with case ignored by the test, triggers this step. All "$" and
			// "D." are stripped, and the remainder is used as an attribute name, searched from
			// nodoBase up through its parents. For example, "$D.X$" looks for X; if a parent has
			// X, the whole text becomes that value formatted. If nothing has X, the text stays as
			// it is and "$D.X$" is stripped at the end.
			if (Regex.IsMatch(retorno, dimensionPattern, RegexOptions.IgnoreCase))
			{
				var nameAttr = retorno.Substituir(@"$", string.Empty);
				nameAttr = nameAttr.Substituir(@"D.", string.Empty);
				var aux = nodoBase;
				// Código para verificar a hierarquia de pais para os casos de utilização dentro da biblioteca
				// De Dimensões mais avançadas e só querem mostrar qual a medida base
				while (aux != null && aux.Atributos.Exists(nameAttr) == false)
				{
					aux = aux.Pai;
				}
				if (aux != null && aux.Atributos.Exists(nameAttr))
				{
					retorno = ObterValorGlobalizado(aux.Atributos[nameAttr].Valor);
				}
			}

			// TEXT is taken from nodoBase, else from its grandparent node, else empty.
			if (Regex.IsMatch(retorno, textPattern, RegexOptions.IgnoreCase))
			{
				string textValue;
				if (nodoBase.Atributos.Exists("TEXT"))
				{
					textValue = nodoBase.Atributos["TEXT"].Valor;
				}
				else if (nodoBase.Pai != null && nodoBase.Pai.Pai != null)
				{
					textValue = nodoBase.Pai.Pai.Atributos["TEXT"].Valor;
				}
				else
				{
					textValue = string.Empty;
				}
				retorno = retorno.Substituir("$text$", textValue);
			}
			// A template such as "$w$x$h$x$d$mm" with all three values empty leaves "xxmm", which
			// is removed here along with its spaced form.
			retorno = Regex.Replace(retorno, "xxmm", string.Empty);
			retorno = Regex.Replace(retorno, "x x mm", string.Empty);
			retorno = RemoverAbreviaturasNaoMontadas(retorno);

			return retorno;
		}

		/// <summary>
		/// Visible only when neither this item nor any ancestor group has ModeloInvisivel set. The
		/// item's own Invisivel flag plays no part.
		/// </summary>
		public bool EhModeloVisivel()
		{
			if (ModeloInvisivel)
			{
				return false;
			}

			if (Pai != null && !PaiEhVisivel(Pai))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// True when this item or any ancestor has GenerateItemsNumbers set, so setting it on a
		/// group turns numbering on for everything beneath it.
		/// </summary>
		public bool DeveGerarNumeracao()
		{
			for (var item = this; item != null; item = item.Pai)
			{
				if (item.GenerateItemsNumbers)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 1-based position among the parent's children, so a third child gets 3. It is -1 without
		/// a parent and also -1 when the parent's list does not contain this item.
		/// </summary>
		public int ObterNumeracao()
		{
			var parent = Pai;
			if (parent == null)
			{
				return -1;
			}

			var index = parent.Filhos.IndexOf(this);
			if (index < 0)
			{
				return index;
			}
			return index + 1;
		}

		public static string PegaDescricao(Nodo nodo)
		{
			return PegaDescricao(nodo, false);
		}

		/// <summary>
		/// For groups the name attribute wins. Otherwise it returns the value of the first entry in
		/// the "attributes" child whose id is "descricao" or "description", falling back to the
		/// node's name. It returns empty when the node or its "attributes" child is missing.
		/// </summary>
		public static string PegaDescricao(Nodo nodo, bool ehGrupo)
		{
			if (nodo == null)
			{
				return string.Empty;
			}

			Atributo atributo;
			if (ehGrupo && nodo.Atributos.TryGet("name", out atributo))
			{
				return atributo.Valor;
			}

			// Procura o atributo "Descrição" da entidade.
			var attributes = nodo.Filhos["attributes"];
			if (attributes == null)
			{
				return string.Empty;
			}

			foreach (var child in attributes.Filhos)
			{
				if (Str.Compara(child.Atributos["id"].Valor, "descricao")
				    || Str.Compara(child.Atributos["id"].Valor, "description"))
				{
					return child.Atributos["value"].Valor;
				}
			}

			return nodo.Atributos["name"].Valor;
		}

		#region IComparable<ItemExplorador> Membros

		public int CompareTo(ItemExplorador other)
		{
			return OrdemXml.CompareTo(other.OrdemXml);
		}

		#endregion

		#region Auxiliares

		/// <summary>
		/// Compiled, case-insensitive patterns for the literal placeholders, with the "$" escaped.
		/// They are used by ObterNomeMontado; ResolverAbreviatura builds its own pattern strings
		/// for each call.
		/// </summary>
		private static readonly Regex PadraoD = new Regex(Regex.Escape("$d$"),
		                                                  RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoDepth = new Regex(Regex.Escape("$depth$"),
		                                                      RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoH = new Regex(Regex.Escape("$h$"),
		                                                  RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoHeight = new Regex(Regex.Escape("$height$"),
		                                                       RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoText = new Regex(Regex.Escape("$text$"),
		                                                     RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoUD = new Regex(Regex.Escape("$ud$"),
		                                                   RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoUH = new Regex(Regex.Escape("$uh$"),
		                                                   RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoUserDepth = new Regex(Regex.Escape("$userdepth$"),
		                                                          RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoUserHeight = new Regex(Regex.Escape("$userheight$"),
		                                                           RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoUserWidth = new Regex(Regex.Escape("$userwidth$"),
		                                                          RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoUW = new Regex(Regex.Escape("$uw$"),
		                                                   RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoW = new Regex(Regex.Escape("$w$"),
		                                                  RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex PadraoWidth = new Regex(Regex.Escape("$width$"),
		                                                      RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex ProposedDepth = new Regex(Regex.Escape("$ProposedDepth$"),
		                                                        RegexOptions.Compiled | RegexOptions.IgnoreCase);
		private static readonly Regex ProposedHeight = new Regex(Regex.Escape("$ProposedHeight$"),
		                                                         RegexOptions.Compiled | RegexOptions.IgnoreCase);

		private static readonly Regex ProposedWidth = new Regex(Regex.Escape("$ProposedWidth$"),
		                                                        RegexOptions.Compiled | RegexOptions.IgnoreCase);

		#endregion
	}
}
