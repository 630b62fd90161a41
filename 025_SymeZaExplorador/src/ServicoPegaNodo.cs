/*
 * Loads XML registration nodes (Nodo) for explorer entities and groups, then looks up a named
 * child node in them, optionally falling back to or merging with the ancestor groups listed by the
 * Indexador. The many PegaNodo overloads turn a node, item or id plus a search mode into a call to
 * PegaNodoComNivel. PegaNodoComNivel loads the id's node through BufferXML, walks a
 * slash-separated path, and climbs IDParent links as the eTipoBusca requires, counting levels as
 * it goes. CombinarNodos and SomarNodos are the two merge rules used while climbing. A single
 * instance, built by the static constructor, holds two MemoryCaches keyed by id, which
 * RemoverNodoDoCache and Resetar clear. It also holds the last split path and the last file read
 * by PegaNodoCadastroEntidade.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using SymeZa.XML;
using System.Runtime.Caching;
using SymeZa.ClassesPadroes;

namespace SymeZa.Explorador
{
	public class ServicoPegaNodo
	{
		/// <summary>
		/// Set by PegaNodoCadastroEntidade(Nodo) to the PASTA and ARQUIVO path it last loaded; no
		/// other code in this class writes it.
		/// </summary>
		public string m_arquivoDoUltimoPegaNodo;

		/// <summary>
		/// Parsed insertion nodes keyed by entity id, kept for 15 minutes by
		/// PegaNodoInsercaoEntidadePeloID.
		/// </summary>
		private ObjectCache CacheInsercaoEntidade;

		/// <summary>
		/// The last path given to PegaNodo_GerarVetorNomes and, in m_ultimoRetorno, its split
		/// result, so a repeated path skips the Split.
		/// </summary>
		private string m_ultimoNomeNodo;

		private string[] m_ultimoRetorno;

		/// <summary>
		/// Lookup results keyed by id, path and search mode; only the PegaNodo overload taking
		/// eTipoBusca without an out parameter adds to it.
		/// </summary>
		private ObjectCache PegaNodoCache;

		/// <summary>
		/// Pool of Nodo objects borrowed by PegaNodoCadastroEntidade(string) while it parses the
		/// insertion XML.
		/// </summary>
		private ObjectPool Pool;

		private static readonly ServicoPegaNodo m_instance;

		public string ArquivoDoUltimoPegaNodo
		{
			get
			{
				return this.m_arquivoDoUltimoPegaNodo;
			}
		}

		private ExploradorCtrl Explorador
		{
			get
			{
				return ExploradorCtrl.GetExploradorCtrl();
			}
		}

		public static ServicoPegaNodo Instance
		{
			get
			{
				return ServicoPegaNodo.m_instance;
			}
		}

		/// <summary>
		/// Creates the single instance when the type is first used; the constructor is private, so
		/// Instance and GetServicoPegaNodo return this same object.
		/// </summary>
		static ServicoPegaNodo()
		{
			ServicoPegaNodo.m_instance = new ServicoPegaNodo();
		}

		/// <summary>
		/// Sets up the two MemoryCaches with memory limits of 48 and 16 megabytes and registers
		/// Nodo with the pool, which builds pooled objects through Nodo.CreateInstanceWithPool.
		/// </summary>
		private ServicoPegaNodo()
		{
			System.Collections.Specialized.NameValueCollection nameValueCollection = new System.Collections.Specialized.NameValueCollection();
			nameValueCollection.Add("cacheMemoryLimitMegabytes", "48");
			this.PegaNodoCache = new System.Runtime.Caching.MemoryCache("PegaNodoCache", nameValueCollection);
			System.Collections.Specialized.NameValueCollection nameValueCollection2 = new System.Collections.Specialized.NameValueCollection();
			nameValueCollection2.Add("cacheMemoryLimitMegabytes", "16");
			this.CacheInsercaoEntidade = new System.Runtime.Caching.MemoryCache("CacheInsercaoEntidade", nameValueCollection2);
			this.Pool = new ObjectPool();
			this.Pool.RegisterType(typeof(Nodo), new SymeZa.ClassesPadroes.ObjectPool.CreateObject(Nodo.CreateInstanceWithPool), 0, 50, 1);
		}

		public static ServicoPegaNodo GetServicoPegaNodo()
		{
			return ServicoPegaNodo.m_instance;
		}

		public Nodo CombinarNodos(Nodo nodoPrincipal, Nodo nodoSecundario)
		{
			return this.CombinarNodos(nodoPrincipal, nodoSecundario, true);
		}

		/// <summary>
		/// Attributes the principal lacks are copied from the secondary. Each child name that
		/// occurs exactly once in the secondary is added as an XML copy when the principal has no
		/// child of that name, or is merged recursively into the principal's single child of that
		/// name. Names repeated in the secondary, or present two or more times in the principal,
		/// are left alone. If either argument is null, the other is returned as it is.
		/// </summary>
		public Nodo CombinarNodos(Nodo nodoPrincipal, Nodo nodoSecundario, bool clonarNodoPrincipal)
		{
			if (nodoPrincipal == null)
			{
				return nodoSecundario;
			}
			if (nodoSecundario == null)
			{
				return nodoPrincipal;
			}
			Nodo nodo;
			// Cloning keeps the caller's principal unchanged; the recursive calls pass false so
			// they edit the children of that clone in place.
			if (clonarNodoPrincipal)
			{
				nodo = nodoPrincipal.Clone();
			}
			else
			{
				nodo = nodoPrincipal;
			}
			this.MesclarAtributos(nodo, nodoSecundario);
			for (int i = 0; i < nodoSecundario.Filhos.Count; i++)
			{
				// Example: secondary children A, B, B and principal child A give a recursive merge
				// into A, while both Bs are skipped.
				if (this.NumeroNodos(nodoSecundario.Filhos[i].Nome, nodoSecundario) == 1)
				{
					int num = this.NumeroNodos(nodoSecundario.Filhos[i].Nome, nodo);
					if (num == 0)
					{
						Nodo nodo2 = new Nodo();
						// The added child is a new Nodo rebuilt from the secondary child's XML,
						// not the secondary's own object.
						nodo2.AbreStringXML(nodoSecundario.Filhos[i].SalvaStringXML());
						nodo.Filhos.Add(nodo2);
					}
					else
					{
						if (num == 1)
						{
							this.CombinarNodos(nodo.Filhos[nodoSecundario.Filhos[i].Nome], nodoSecundario.Filhos[i], false);
						}
					}
				}
			}
			return nodo;
		}

		/// <summary>
		/// Copies down, recursively, every parent attribute the node lacks. A node is filled before
		/// its children are visited, so attributes it receives from its parent also reach its
		/// children. A node without a parent only passes its own attributes on.
		/// </summary>
		public void CompletarNodosFilhosComPai(Nodo nodo)
		{
			Nodo pai = nodo.Pai;
			if (pai != null)
			{
				Atributo[] array = pai.Atributos.GetArray();
				for (int i = 0; i < array.Length; i++)
				{
					Atributo atributo = array[i];
					if (!nodo.Atributos.Exists(atributo.Nome))
					{
						nodo.Atributos.Add(new Atributo(atributo.Nome, atributo.Valor));
					}
				}
			}
			foreach (Nodo current in nodo.Filhos)
			{
				this.CompletarNodosFilhosComPai(current);
			}
		}

		/// <summary>
		/// The principal's existing attributes win; only names it lacks are added, as new Atributo
		/// objects carrying the secondary's value.
		/// </summary>
		public void MesclarAtributos(Nodo nodoPrincipal, Nodo nodoSecundario)
		{
			foreach (KeyValuePair<string, Atributo> current in nodoSecundario.Atributos)
			{
				if (!nodoPrincipal.Atributos.Exists(current.Value.Nome))
				{
					nodoPrincipal.Atributos.Add(new Atributo(current.Value.Nome, current.Value.Valor));
				}
			}
		}

		/// <summary>
		/// A null or empty id gives null without asking the explorer.
		/// </summary>
		public ItemExplorador PegaEntidadeExplorador(string id)
		{
			if (!string.IsNullOrEmpty(id))
			{
				return this.Explorador.GetItem(id);
			}
			return null;
		}

		/// <summary>
		/// Returns the name attribute of the id's registration node, or null when no node is found.
		/// </summary>
		public string PegaName(string id)
		{
			Nodo nodo = this.PegaNodoCadastroPeloID(id);
			if (nodo == null)
			{
				return null;
			}
			return nodo.Atributos["name"].Valor;
		}

		/// <summary>
		/// The overloads below differ only in input and defaults. A bool true means
		/// NaEntidadeNosGrupos, false means SomenteEntidade, and omitted values search the groups.
		/// All of them except PegaNodo(string, string, eTipoBusca) bypass PegaNodoCache.
		/// </summary>
		public Nodo PegaNodo(Nodo nodoInsercao, string nomeNodo)
		{
			int num;
			return this.PegaNodo(nodoInsercao, nomeNodo, true, out num);
		}

		public Nodo PegaNodo(Nodo nodoInsercao, string nomeNodo, out int nivel)
		{
			return this.PegaNodo(nodoInsercao, nomeNodo, true, out nivel);
		}

		public Nodo PegaNodo(Nodo nodoInsercao, string nomeNodo, bool buscarNosGrupos)
		{
			if (buscarNosGrupos)
			{
				return this.PegaNodo(nodoInsercao, nomeNodo, eTipoBusca.NaEntidadeNosGrupos);
			}
			else
			{
				return this.PegaNodo(nodoInsercao, nomeNodo, eTipoBusca.SomenteEntidade);
			}
		}

		public Nodo PegaNodo(Nodo nodoInsercao, string nomeNodo, bool buscarNosGrupos, out int nivel)
		{
			if (buscarNosGrupos)
			{
				return this.PegaNodo(nodoInsercao, nomeNodo, eTipoBusca.NaEntidadeNosGrupos, out nivel);
			}
			else
			{
				return this.PegaNodo(nodoInsercao, nomeNodo, eTipoBusca.SomenteEntidade, out nivel);
			}
		}

		public Nodo PegaNodo(Nodo nodoInsercao, string nomeNodo, eTipoBusca tipoBusca)
		{
			int num;
			return this.PegaNodo(nodoInsercao, nomeNodo, tipoBusca, out num);
		}

		/// <summary>
		/// The entity id is the value of the ID child under the item child of an insertion node; a
		/// missing item or ID gives null with nivel 0.
		/// </summary>
		public Nodo PegaNodo(Nodo nodoInsercao, string nomeNodo, eTipoBusca tipoBusca, out int nivel)
		{
			nivel = 0;
			Nodo nodo = nodoInsercao.Filhos["item"];
			if (nodo == null)
			{
				return null;
			}
			Nodo nodo2 = nodo.Filhos["ID"];
			if (nodo2 == null)
			{
				return null;
			}
			return this.PegaNodo(nodo2.Valor, nomeNodo, tipoBusca, out nivel);
		}

		public Nodo PegaNodo(string idEntidade, string nomeNodo)
		{
			int num;
			return this.PegaNodo(idEntidade, nomeNodo, out num);
		}

		public Nodo PegaNodo(string idEntidade, string nomeNodo, out int nivel)
		{
			return this.PegaNodo(idEntidade, nomeNodo, true, out nivel);
		}

		public Nodo PegaNodo(string idEntidade, string nomeNodo, bool buscarNosGrupos)
		{
			int num;
			return this.PegaNodo(idEntidade, nomeNodo, buscarNosGrupos, out num);
		}

		public Nodo PegaNodo(string idEntidade, string nomeNodo, bool buscarNosGrupos, out int nivel)
		{
			if (buscarNosGrupos)
			{
				return this.PegaNodo(idEntidade, nomeNodo, eTipoBusca.NaEntidadeNosGrupos, out nivel);
			}
			else
			{
				return this.PegaNodo(idEntidade, nomeNodo, eTipoBusca.SomenteEntidade, out nivel);
			}
		}

		/// <summary>
		/// Example key: id 42, path PRECO and SomenteEntidade give 42PRECOSomenteEntidade. Null
		/// results are not cached, so a miss is searched again on every call. A hit returns the
		/// cached Nodo object itself for ten minutes.
		/// </summary>
		public Nodo PegaNodo(string idEntidade, string nomeNodo, eTipoBusca tipoBusca)
		{
			// RemoverNodoDoCache removes these entries by matching the id at the start of the key.
			string key = idEntidade + nomeNodo + tipoBusca;
			if (this.PegaNodoCache.Contains(key, null))
			{
				return this.PegaNodoCache.Get(key, null) as Nodo;
			}
			int num;
			Nodo nodo = this.PegaNodo(idEntidade, nomeNodo, tipoBusca, out num);
			if (nodo != null)
			{
				this.PegaNodoCache.Add(key, nodo, System.DateTime.Now.AddMinutes(10.0), null);
			}
			return nodo;
		}

		/// <summary>
		/// Starts the level count at zero; PegaNodoComNivel adds one for each id it visits.
		/// </summary>
		public Nodo PegaNodo(string idEntidade, string nomeNodo, eTipoBusca tipoBusca, out int nivel)
		{
			nivel = 0;
			return this.PegaNodoComNivel(idEntidade, nomeNodo, tipoBusca, ref nivel);
		}

		public Nodo PegaNodo(ItemExplorador item, string nomeNodo, bool buscarNosGrupos)
		{
			int num;
			return this.PegaNodo(item, nomeNodo, buscarNosGrupos, out num);
		}

		public Nodo PegaNodo(ItemExplorador item, string nomeNodo, bool buscarNosGrupos, out int nivel)
		{
			if (buscarNosGrupos)
			{
				return this.PegaNodo(item, nomeNodo, eTipoBusca.NaEntidadeNosGrupos, out nivel);
			}
			else
			{
				return this.PegaNodo(item, nomeNodo, eTipoBusca.SomenteEntidade, out nivel);
			}
		}

		public Nodo PegaNodo(ItemExplorador item, string nomeNodo, eTipoBusca tipoBusca)
		{
			int num;
			return this.PegaNodo(item, nomeNodo, tipoBusca, out num);
		}

		/// <summary>
		/// A null item or a failed search reports nivel 0.
		/// </summary>
		public Nodo PegaNodo(ItemExplorador item, string nomeNodo, eTipoBusca tipoBusca, out int nivel)
		{
			nivel = 0;
			Nodo nodo = null;
			if (item != null)
			{
				nodo = this.PegaNodoComNivel(item.Id, nomeNodo, tipoBusca, ref nivel);
			}
			if (nodo == null)
			{
				nivel = 0;
			}
			return nodo;
		}

		/// <summary>
		/// The result comes from BufferXML, not from the pooled node, so the pooled node can go
		/// back to the pool before returning.
		/// </summary>
		public Nodo PegaNodoCadastroEntidade(string stringInsercao)
		{
			Nodo nodo = this.Pool.GetObject(typeof(Nodo)) as Nodo;
			nodo.AbreStringXML(stringInsercao);
			Nodo result = this.PegaNodoCadastroEntidade(nodo);
			this.Pool.ReleaseObject(nodo);
			return result;
		}

		public Nodo PegaNodoCadastroEntidade(Nodo nodoInsercao)
		{
			if (nodoInsercao == null)
			{
				return null;
			}
			// Expects an ITEM child whose PASTA and ARQUIVO children give the folder and file name
			// of the registration XML.
			Nodo nodo = nodoInsercao.Filhos["ITEM"];
			if (nodo == null)
			{
				return null;
			}
			// The path is recorded before loading, so ArquivoDoUltimoPegaNodo reports it even when
			// BufferXML returns null.
			this.m_arquivoDoUltimoPegaNodo = Path.Combine(nodo.getValorFilho("PASTA"), nodo.getValorFilho("ARQUIVO"));
			return BufferXML.GetBufferXML().PegaNodo(Path.Combine(nodo.getValorFilho("PASTA"), nodo.getValorFilho("ARQUIVO")));
		}

		public Nodo PegaNodoCadastroEntidadePeloID(string id)
		{
			EntradaIndexador entradaIndexador = Indexador.Instance.Entradas[id];
			if (entradaIndexador == null)
			{
				return null;
			}
			return BufferXML.GetBufferXML().PegaNodo(entradaIndexador.Arquivo);
		}

		public Nodo PegaNodoCadastroGrupoPeloID(string id)
		{
			string nomeArquivo = this.PegaNomeArquivoGrupo(id);
			return BufferXML.GetBufferXML().PegaNodo(nomeArquivo);
		}

		/// <summary>
		/// A null id loads the explorer's current file. Otherwise the indexer entry decides between
		/// the group and entity loaders, and an unknown id gives null.
		/// </summary>
		public Nodo PegaNodoCadastroPeloID(string id)
		{
			ExploradorCtrl exploradorCtrl = ExploradorCtrl.GetExploradorCtrl();
			if (id != null)
			{
				EntradaIndexador entradaIndexador = Indexador.Instance.Entradas[id];
				if (entradaIndexador == null)
				{
					return null;
				}
				if (entradaIndexador.EhGrupo)
				{
					return this.PegaNodoCadastroGrupoPeloID(id);
				}
				return this.PegaNodoCadastroEntidadePeloID(id);
			}
			else
			{
				return BufferXML.GetBufferXML().PegaNodo(exploradorCtrl.Arquivo);
			}
		}

		/// <summary>
		/// Cached for 15 minutes per id. A null or empty id is never cached and yields null,
		/// because PegaStringInsercaoEntidadePeloID returns null for it.
		/// </summary>
		public Nodo PegaNodoInsercaoEntidadePeloID(string id)
		{
			if (!string.IsNullOrEmpty(id) && this.CacheInsercaoEntidade.Contains(id, null))
			{
				return this.CacheInsercaoEntidade.Get(id, null) as Nodo;
			}
			string stringXML = this.PegaStringInsercaoEntidadePeloID(id);
			if (stringXML == null)
			{
				return null;
			}
			Nodo nodo = new Nodo();
			nodo.AbreStringXML(stringXML);
			if (nodo != null && !string.IsNullOrEmpty(id))
			{
				this.CacheInsercaoEntidade.Add(id, nodo, System.DateTime.Now.AddMinutes(15.0), null);
			}
			return nodo;
		}

		/// <summary>
		/// Clears the insertion entry for the id and every lookup entry whose key begins with it,
		/// comparing ordinally.
		/// </summary>
		public void RemoverNodoDoCache(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return;
			}
			if (this.CacheInsercaoEntidade.Contains(id, null))
			{
				this.CacheInsercaoEntidade.Remove(id, null);
			}
			foreach (KeyValuePair<string, object> current in this.PegaNodoCache)
			{
				if (current.Key.StartsWith(id, StringComparison.Ordinal))
				{
					this.PegaNodoCache.Remove(current.Key, null);
				}
			}
		}

		/// <summary>
		/// A null id falls back to the root of the default library. Otherwise the file comes from
		/// the indexer entry, or null when the id is unknown.
		/// </summary>
		public string PegaNomeArquivoGrupo(string id)
		{
			if (id == null)
			{
				return this.PegaNomeArquivoGrupo(ExploradorCtrl.GetExploradorCtrl().BibliotecaPadrao.Raiz);
			}
			EntradaIndexador entradaIndexador = Indexador.Instance.Entradas[id];
			if (entradaIndexador == null)
			{
				return null;
			}
			return entradaIndexador.Arquivo;
		}

		/// <summary>
		/// Builds the path relative to the library folder from the Diretorio of each ancestor,
		/// outermost first, followed by the group's own Def; the group's own Diretorio is not used.
		/// Example: Def g.xml under a parent with Diretorio B, whose parent has Diretorio A, gives
		/// A\B\g.xml under PastaDaBiblioteca, normalized by GetFullPath.
		/// </summary>
		public string PegaNomeArquivoGrupo(GrupoExp grupo)
		{
			if (grupo == null)
			{
				return null;
			}
			StringBuilder stringBuilder = new StringBuilder();
			for (GrupoExp pai = grupo.Pai; pai != null; pai = pai.Pai)
			{
				stringBuilder.Insert(0, pai.Diretorio);
				stringBuilder.Insert(0, "\\");
			}
			stringBuilder.Append("\\");
			stringBuilder.Append(grupo.Def);
			// Drops the leading separator so Path.Combine treats the result as relative; a group
			// without parents gives \g.xml, trimmed to g.xml.
			if (stringBuilder[0] == '\\')
			{
				stringBuilder.Remove(0, 1);
			}
			return Path.GetFullPath(Path.Combine(this.Explorador.PastaDaBiblioteca, stringBuilder.ToString()));
		}

		public string PegaStringCadastroGrupoPeloID(string id)
		{
			Nodo nodo = this.PegaNodoCadastroGrupoPeloID(id);
			if (nodo == null)
			{
				return null;
			}
			return nodo.SalvaStringXML();
		}

		public string PegaStringInsercaoEntidadePeloID(string id)
		{
			if (!string.IsNullOrEmpty(id))
			{
				return this.Explorador.RequisitarEntidade(id);
			}
			return null;
		}

		/// <summary>
		/// Empties both caches entry by entry.
		/// </summary>
		public void Resetar()
		{
			foreach (KeyValuePair<string, object> current in this.CacheInsercaoEntidade)
			{
				this.CacheInsercaoEntidade.Remove(current.Key, null);
			}
			foreach (KeyValuePair<string, object> current2 in this.PegaNodoCache)
			{
				this.PegaNodoCache.Remove(current2.Key, null);
			}
		}

		public Nodo SomarNodos(Nodo nodoPrincipal, Nodo nodoSecundario)
		{
			return this.SomarNodos(nodoPrincipal, nodoSecundario, true);
		}

		/// <summary>
		/// Unlike CombinarNodos, every child of the secondary is added, duplicates included, and
		/// each child object is passed to Filhos.Add as it is. Cloning here is an XML round trip of
		/// the principal. A null argument returns the other argument.
		/// </summary>
		public Nodo SomarNodos(Nodo nodoPrincipal, Nodo nodoSecundario, bool clonarNodoPrincipal)
		{
			if (nodoPrincipal == null)
			{
				return nodoSecundario;
			}
			if (nodoSecundario == null)
			{
				return nodoPrincipal;
			}
			Nodo nodo;
			if (clonarNodoPrincipal)
			{
				nodo = new Nodo();
				nodo.AbreStringXML(nodoPrincipal.SalvaStringXML());
			}
			else
			{
				nodo = nodoPrincipal;
			}
			this.MesclarAtributos(nodo, nodoSecundario);
			for (int i = 0; i < nodoSecundario.Filhos.Count; i++)
			{
				nodo.Filhos.Add(nodoSecundario.Filhos[i]);
			}
			return nodo;
		}

		/// <summary>
		/// Counts the children whose Nome equals the given name, ignoring case.
		/// </summary>
		private int NumeroNodos(string id, Nodo pai)
		{
			int num = 0;
			for (int i = 0; i < pai.Filhos.Count; i++)
			{
				if (string.Compare(id, pai.Filhos[i].Nome, true) == 0)
				{
					num++;
				}
			}
			return num;
		}

		/// <summary>
		/// Splits on both slash and backslash, so A/B\C gives A, B and C; the previous split is
		/// reused when the same path comes again.
		/// </summary>
		private string[] PegaNodo_GerarVetorNomes(string nomeNodo)
		{
			if (!nomeNodo.Equals(this.m_ultimoNomeNodo))
			{
				this.m_ultimoNomeNodo = nomeNodo;
				this.m_ultimoRetorno = nomeNodo.Split(new char[]
				{
					'/',
					'\\'
				});
			}
			return this.m_ultimoRetorno;
		}

		/// <summary>
		/// A path without separators is a direct child lookup. Otherwise each segment is looked up
		/// under the node found for the previous one, and any missing segment gives null. Example:
		/// PRECOS/VENDA finds child PRECOS, then its child VENDA.
		/// </summary>
		private Nodo PegaNodo_ProcurarNodo(Nodo nodo, string nomeNodoProcurado)
		{
			if (nodo == null)
			{
				return null;
			}
			if (nomeNodoProcurado.IndexOf("/") == -1 && nomeNodoProcurado.IndexOf("\\") == -1)
			{
				return nodo.Filhos[nomeNodoProcurado];
			}
			string[] array = this.PegaNodo_GerarVetorNomes(nomeNodoProcurado);
			Nodo result = nodo;
			for (int i = 0; i < array.Length; i++)
			{
				string str = array[i];
				result = nodo.Filhos[str];
				if (result == null)
				{
					return null;
				}
				nodo = result;
			}
			return result;
		}

		/// <summary>
		/// Loads the id's registration node, searches the path in it, then climbs through the
		/// indexer's IDParent. NaEntidadeNosGrupos climbs only when nothing was found.
		/// CombinarEntidadeComGrupos and SomarEntidadeComGrupos always climb and merge, with this
		/// level's result as principal. SomenteEntidade never climbs. A null id, which loads the
		/// explorer's current file, or an id missing from the indexer ends the climb.
		/// </summary>
		private Nodo PegaNodoComNivel(string id, string nomeNodo, eTipoBusca tipoBusca, ref int nivel)
		{
			// Counts one per level: a node missing in the entity but found in its parent group
			// leaves nivel at 2.
			nivel++;
			Nodo nodo = this.PegaNodoCadastroPeloID(id);
			Nodo nodo2 = this.PegaNodo_ProcurarNodo(nodo, nomeNodo);
			if (id == null)
			{
				return nodo2;
			}
			EntradaIndexador entradaIndexador = Indexador.Instance.Entradas[id];
			if (entradaIndexador == null)
			{
				return nodo2;
			}
			if (nodo2 == null && tipoBusca == eTipoBusca.NaEntidadeNosGrupos)
			{
				nodo2 = this.PegaNodoComNivel(entradaIndexador.IDParent, nomeNodo, tipoBusca, ref nivel);
			}
			else
			{
				if (tipoBusca == eTipoBusca.CombinarEntidadeComGrupos)
				{
					Nodo nodoSecundario = this.PegaNodoComNivel(entradaIndexador.IDParent, nomeNodo, tipoBusca, ref nivel);
					nodo2 = this.CombinarNodos(nodo2, nodoSecundario);
				}
				else
				{
					if (tipoBusca == eTipoBusca.SomarEntidadeComGrupos)
					{
						Nodo nodoSecundario2 = this.PegaNodoComNivel(entradaIndexador.IDParent, nomeNodo, tipoBusca, ref nivel);
						nodo2 = this.SomarNodos(nodo2, nodoSecundario2);
					}
				}
			}
			// A null result resets nivel to zero, so callers do not see the depth reached.
			if (nodo2 == null)
			{
				nivel = 0;
			}
			return nodo2;
		}
	}
}
