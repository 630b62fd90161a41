/*
 * Builds and keeps an in-memory index of explorer entries, each an EntradaIndexador keyed by ID
 * with an IDParent link, by walking group XML files recursively and following nested group items
 * into their own files. Entries with no parent are top-level "linhas", and each linha's Versao,
 * Revisao and Entradas table is written to a repository database named after it, with its tags in
 * a "Tags-" database. On start, the index is read back from those databases when every top-level
 * group listed in the file has one; otherwise, or if reading fails, the XML is parsed again and
 * rewritten. While parsing, the file, folder and parent stacks carry the current context down the
 * recursion, and the path and depth caches answer tree queries. Iniciar must run before Reindexar,
 * because it records the file that Reindexar reparses and clears the dynamic library ids that
 * IniciarBibliotecaDinamica collects for the same replay.
 */
namespace SymeZa.Explorador
{
    using SymeZa.Comando;
    using SymeZa.Explorador.AttributeVersionEditor;
    using SymeZa.Globalizacao;
    using SymeZa.Janelas;
    using SymeZa.Repositorio;
    using SymeZa.Utilitarios;
    using SymeZa.VSA;
    using SymeZa.XML;
    using Symeza.DynamicLibraries;
    using Symeza.Tags;
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;

    /// <summary>
    /// Only one instance exists, created when the type initialises and reached through Instance;
    /// all parse state below is shared by that instance, so two parses must not run over it at the
    /// same time.
    /// </summary>
    public class Indexador
    {
        // Fields
        private const string SEPARADORCAMINHO = @"\";
        /// <summary>
        /// Cache for ArquivosBibliotecasExtras, filled on the first read and not reset by Reindexar
        /// or any other method here.
        /// </summary>
        private string[] _arquivosBibliotecasExtras;
        /// <summary>
        /// Cache for BibliotecasDesativadas, filled on the first read and not reset afterwards.
        /// </summary>
        private string[] _bibliotecasDesativadas;
        /// <summary>
        /// Ids of the dynamic libraries started since the last Iniciar; Reindexar reparses each one
        /// under its own library so those entries come back after the main index is cleared.
        /// </summary>
        private readonly List<string> _bibliotecasInicializacaoAnterior;
        /// <summary>
        /// Cache from entry id to its path of ids, top-level first; only Reindexar clears it, so
        /// edits that move or re-key entries keep the old paths until then.
        /// </summary>
        private Dictionary<string, string[]> _caminhos;
        /// <summary>
        /// False while Reindexar is running, true once it has finished.
        /// </summary>
        private bool _cargaConcluida;
        /// <summary>
        /// The one entry collection; it is cleared and refilled in place rather than replaced, so
        /// code holding the reference from Entradas keeps seeing the current index.
        /// </summary>
        private readonly Entradas _entradas;
        /// <summary>
        /// Root file from the last successful Iniciar call, which RecarregarEntradas reparses
        /// during Reindexar.
        /// </summary>
        private string _arquivoInicializacaoAnterior;
        /// <summary>
        /// Files currently open in the recursive parse; a count below 2 means only the root file is
        /// being read, which is when extra library files get appended.
        /// </summary>
        private readonly Stack<string> _pilhaArquivos;
        /// <summary>
        /// Folder context built from nested "directory" attributes; callers push string.Empty as
        /// the base, and every ProcessarXmlReader pushes one level and pops one.
        /// </summary>
        private readonly Stack<string> _pilhaPastas;
        /// <summary>
        /// Ids of the groups whose files are being parsed; the top becomes IDParent of each entry
        /// read, and an empty stack makes the entry top-level.
        /// </summary>
        private readonly Stack<string> _pilhaParents;
        /// <summary>
        /// Cache from id to depth (1 for a top-level entry), cleared only by Reindexar.
        /// </summary>
        private readonly Dictionary<string, int> _profundidades;
        /// <summary>
        /// Created once when the type initialises; Instance returns it.
        /// </summary>
        private static readonly Indexador m_instance = new Indexador();

        // Methods
        protected Indexador()
        {
            // All collections start empty and _cargaConcluida starts false, so nothing is loaded
            // until Iniciar, IniciarBibliotecaDinamica or Reindexar runs.
            this._entradas = new Entradas();
            this._bibliotecasInicializacaoAnterior = new List<string>();
            this._caminhos = new Dictionary<string, string[]>();
            this._pilhaArquivos = new Stack<string>();
            this._pilhaParents = new Stack<string>();
            this._pilhaPastas = new Stack<string>();
            this._profundidades = new Dictionary<string, int>();
            this._cargaConcluida = false;
        }

        /// <summary>
        /// A null linha skips the lookup, so the private overload receives no entry and reads the
        /// database under the library that is already current.
        /// </summary>
        public AtributosVersao criarAtributosVersao(string linha)
        {
            return this.criarAtributosVersao(linha, (linha == null) ? null : this.Entradas[linha]);
        }

        public AtributosVersao criarAtributosVersao(EntradaIndexador entrada)
        {
            return this.criarAtributosVersao((entrada == null) ? null : entrada.ID, entrada);
        }

        /// <summary>
        /// Switches the repository to the entry's library only for the read, then fills Versao and
        /// Revisao from the linha database, using "" for each value that is missing. For example, a
        /// database holding only Versao "3" gives Versao "3", Revisao "" and Linha set to the id
        /// passed. The result is never null, even when no database exists.
        /// </summary>
        private AtributosVersao criarAtributosVersao(string linha, EntradaIndexador entrada)
        {
            AtributosVersao versao = new AtributosVersao();
            Repositorio repositorio = Repositorio.GetRepositorio();
            Symeza.DynamicLibraries.Library library = repositorio.CurrentDynamicLibrary;
            if (entrada != null)
            {
                // ObterListaRegistros reads from the repository's current library, so an entry
                // from a dynamic library must have its own library selected first.
                repositorio.CurrentDynamicLibrary = LibraryManager.GetInstance().ActiveLibraries[entrada.IDBiblioteca];
            }
            Hashtable ht = repositorio.ObterListaRegistros(eLocalizacaoRegistro.TYPE_DATABASE, linha);
            // Restored straight after the read so that later repository calls by the caller see
            // the library they had selected.
            repositorio.CurrentDynamicLibrary = library;
            string str = null;
            string str2 = null;
            if (ht != null)
            {
                // The keys are looked up through Str.ToUpper, while SetarValoresLinha stores them
                // as "Versao" and "Revisao"; both sides depend on how the repository treats key
                // case.
                str = ht[Str.ToUpper("Versao")] as string;
                str2 = ht[Str.ToUpper("Revisao")] as string;
            }
            if (str == null)
            {
                str = "";
            }
            if (str2 == null)
            {
                str2 = "";
            }
            versao.Versao = str;
            versao.Revisao = str2;
            versao.Linha = linha;
            return versao;
        }

        /// <summary>
        /// Expects the hashtable values to be EntradaIndexador objects, as ObterLinhas builds them;
        /// any other value type fails the foreach cast with InvalidCastException.
        /// </summary>
        public AtributosVersaoColecao CriarAtributosVersaoColecao(Hashtable linhas)
        {
            AtributosVersaoColecao versaos = new AtributosVersaoColecao();
            foreach (EntradaIndexador entrada in linhas.Values)
            {
                AtributosVersao item = this.criarAtributosVersao(entrada);
                if (item != null)
                {
                    versaos.Add(item);
                }
            }
            return versaos;
        }

        private Icon getIcon(string arquivo)
        {
            return new System.Drawing.Icon(base.GetType().Module.Assembly.GetManifestResourceStream("SymeZa.Explorador.Localizar.Icones." + arquivo));
        }

        /// <summary>
        /// Name of the database that holds a linha's tag cache; for a linha "GrupoA" it is
        /// "Tags-GrupoA". SerializarTags writes it and CarregarTags reads it.
        /// </summary>
        private string GetTagsId(string linha)
        {
            return ("Tags-" + linha);
        }

        /// <summary>
        /// Every piece of the ';' split is registered, including empty pieces, so "a;b;" gives "a",
        /// "b" and "". The tags are stored under the entry's linha, found through GetLinha. That
        /// lookup works during parsing because each group is added to Entradas before its own file,
        /// and so its children, is read.
        /// </summary>
        private void AdicionarTags(EntradaIndexador entry, string tags)
        {
            string[] strArray = tags.Split(new char[] { ';' });
            AbstractTaggedItem taggedItem = entry.EhGrupo ? ((AbstractTaggedItem)new CatalogTaggedGroup(entry)) : ((AbstractTaggedItem)new CatalogTaggedEntity(entry));
            string linha = this.GetLinha(entry);
            foreach (string str in strArray)
            {
                TagManager.GetTagManager().AddTaggedItem(taggedItem, str, linha);
            }
        }

        /// <summary>
        /// Merges entries read from the databases of the file's linhas; an id already in the index
        /// keeps its current entry, and the one from the file is dropped.
        /// </summary>
        public void AdicionarEntradasIndexador(string arquivo)
        {
            Entradas entradas = this.DeserializarIndexador(arquivo);
            foreach (EntradaIndexador indexador in entradas.Values)
            {
                if (!this.Entradas.ContainsKey(indexador.ID))
                {
                    this.Entradas.Add(indexador.ID, indexador);
                }
            }
        }

        /// <summary>
        /// Each valid extra library file adds its name without extension as a linha id, so
        /// "Extra1.group" gives "Extra1". If any of them has no database yet, a silent full
        /// Reindexar runs before the caller reads the list. That rebuild needs
        /// ArquivoInicializacaoAnterior, which Iniciar sets.
        /// </summary>
        private void AdicionarLinhasBibliotecasExtras(List<string> linhas)
        {
            string[] strArray = this.ObterArquivosBibliotecasExtras();
            if (strArray != null)
            {
                bool flag = false;
                foreach (string str in strArray)
                {
                    string str2 = Path.GetFileNameWithoutExtension(str);
                    if (Repositorio.GetRepositorio().ObterListaRegistros(eLocalizacaoRegistro.TYPE_DATABASE, str2) == null)
                    {
                        flag = true;
                    }
                    linhas.Add(str2);
                }
                if (flag)
                {
                    this.Reindexar(true);
                }
            }
        }

        /// <summary>
        /// A file whose manifest does not load counts as invalid, so ObterArquivosBibliotecasExtras
        /// leaves it out.
        /// </summary>
        public bool CatalogManifestEhValido(string arquivo)
        {
            CatalogManifest manifest = CatalogManifest.LoadFrom(arquivo);
            return ((manifest != null) && manifest.IsValid());
        }

        /// <summary>
        /// A manifest that does not load counts as disabled, the opposite default to
        /// CatalogManifestEhValido.
        /// </summary>
        private bool CatalogManifestEstaDesabilitado(string arquivo)
        {
            CatalogManifest manifest = CatalogManifest.LoadFrom(arquivo);
            return ((manifest == null) || !manifest.IsEnabled());
        }

        public List<string> CarregarGrupos(string nomeArquivo)
        {
            return this.CarregarGrupos(nomeArquivo, null);
        }

        /// <summary>
        /// Returns null when the file does not exist, and an empty list when its root element is
        /// not GROUP. Callers use that difference: LinhasEstaoConsistentes treats null as
        /// inconsistent, but an empty list as consistent.
        /// </summary>
        public List<string> CarregarGrupos(string nomeArquivo, string idBiblioteca)
        {
            if (!File.Exists(nomeArquivo))
            {
                return null;
            }
            List<string> retorno = new List<string>();
            Nodo nod = new Nodo(nomeArquivo);
            if (Str.Compara(nod.Nome, "GROUP"))
            {
                this.PercorreGrupo(nod, retorno, idBiblioteca);
            }
            return retorno;
        }

        /// <summary>
        /// Reads the library's linhas from its databases under the library the caller has already
        /// selected. The hidden "bibliotecas_" entry is left out of the list, and each entry is
        /// stamped with the library id before it is merged. Ids already in the index are kept, so a
        /// main-index entry hides a library entry with the same id.
        /// </summary>
        private void CarregarEntradasBibliotecaDinamica(Biblioteca biblioteca)
        {
            List<string> linhas = this.ObterLinhasDeArquivo(biblioteca.CaminhoArquivo, biblioteca.Id, false);
            Entradas entradas = this.DeserializarIndexador(linhas, biblioteca.Id);
            foreach (EntradaIndexador indexador in entradas.Values)
            {
                if (!this.Entradas.ContainsKey(indexador.ID))
                {
                    this.Entradas.Add(indexador.ID, indexador);
                }
            }
            this.CarregarTags(linhas);
        }

        /// <summary>
        /// Replaces the whole index with what the databases hold. The list of linhas includes the
        /// hidden "bibliotecas" entry id so that its database, which holds the root group and its
        /// model path, is read as well. After that, each linha's tags and the default tags are
        /// loaded.
        /// </summary>
        public void CarregarEntradasIndexador(string arquivo)
        {
            List<string> linhas = this.ObterLinhasDeArquivo(arquivo, null, true);
            this.Entradas.Clear();
            this.Entradas.AddRange(this.DeserializarIndexador(linhas));
            this.CarregarTags(linhas);
            this.CarregarTagsDefault();
        }

        private void CarregarEntradasBibliotecasExtras()
        {
            string[] strArray = this.ObterArquivosBibliotecasExtras();
            if (strArray != null && strArray.Length != 0)
            {
                foreach (string str in strArray)
                {
                    this.AdicionarEntradasIndexador(str);
                }
            }
        }

        /// <summary>
        /// Parses the XML from scratch without reading any database. The empty folder pushed first
        /// is the base that "directory" attributes are combined onto, so entry folders stay
        /// relative. A parse error is shown in a dialog and swallowed, so RecarregarEntradas still
        /// writes whatever entries were read before the failure.
        /// </summary>
        private void CarregarEntradasSemBanco(string arquivo)
        {
            this._entradas.Clear();
            string strA = Path.GetFullPath(arquivo);
            try
            {
                this.InicializarTags();
                this._pilhaPastas.Push(string.Empty);
                this.ProcessarArquivoXml(strA);
            }
            catch (Exception exception)
            {
                new DialogoErro("Carregando Indexador", null, null, exception, null).Show();
                return;
            }
        }

        private void CarregarTags(List<string> linhas)
        {
            foreach (string str in linhas)
            {
                this.CarregarTags(str);
            }
        }

        /// <summary>
        /// The cached tag object read from "Tags-&lt;linha&gt;" is handed to the TagManager
        /// together with the linha, which keeps each linha's tags apart.
        /// </summary>
        private void CarregarTags(string linha)
        {
            object valor = Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.TYPE_DATABASE, this.GetTagsId(linha), "tags");
            TagManager.GetTagManager().LoadTaggedItemsFromCache(valor, linha);
        }

        /// <summary>
        /// Default tags are stored under the fixed database "Tags" and loaded with a null linha,
        /// the same pair SerializarTagsDefault writes.
        /// </summary>
        private void CarregarTagsDefault()
        {
            object valor = Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.TYPE_DATABASE, "Tags", "tags");
            TagManager.GetTagManager().LoadTaggedItemsFromCache(valor, null);
        }

        /// <summary>
        /// Creates the hidden top-level group that stands for a library's root file, with id
        /// "bibliotecas" for the main index or "bibliotecas_&lt;id&gt;". Every parsed file calls
        /// this, but the ContainsKey check keeps the first one, the root file, so its name and
        /// folder stay on the entry. Models found in the root file are attached to this entry.
        /// </summary>
        private void CriarEntradaBibliotecas(string arquivo, string idBiblioteca)
        {
            string iD = this.ObterIdEntradaBibliotecas(idBiblioteca);
            if (!this.Entradas.ContainsKey(iD))
            {
                EntradaIndexador indexador = new EntradaIndexador();
                indexador.ID = iD;
                indexador.IDParent = null;
                indexador.IDBiblioteca = idBiblioteca;
                indexador.NomeArquivo = Path.GetFileName(arquivo);
                indexador.Order = 0;
                indexador.Pasta = Path.GetDirectoryName(arquivo);
                indexador.Tipo = eTipoEntrada.GrupoOculto;
                this.Entradas.Add(indexador.ID, indexador);
            }
        }

        /// <summary>
        /// True when the entry or any ancestor is GrupoOculto, checked by recursing up the IDParent
        /// chain. For A(hidden) → B → C, EhOculto("C") checks C, then B, then A and returns true. A
        /// null or unknown id, or a chain that ends without a hidden group, gives false.
        /// </summary>
        public bool EhOculto(string id)
        {
            if (id == null)
            {
                return false;
            }
            if (!this.Entradas.ContainsKey(id))
            {
                return false;
            }
            if (this.Entradas[id] != null)
            {
                EntradaIndexador indexador = this.Entradas[id];
                if (indexador.Tipo == eTipoEntrada.GrupoOculto)
                {
                    return true;
                }
                return this.EhOculto(indexador.IDParent);
            }
            return false;
        }

        /// <summary>
        /// Tests every ancestor, not just the direct parent: for A → B → C, EhFilhoDe("C", "A") is
        /// true. The entry itself does not count, so EhFilhoDe("A", "A") is false.
        /// </summary>
        private bool EhFilhoDe(string id, string idPai)
        {
            EntradaIndexador indexador = this.Entradas[id];
            if (indexador != null)
            {
                for (; indexador.IDParent != null; indexador = this.Entradas[indexador.IDParent])
                {
                    if (Str.Compara(indexador.IDParent, idPai))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// A linha is an entry with no parent; top-level groups, the hidden library entries and
        /// extra library groups added at the root all qualify.
        /// </summary>
        private bool EhLinha(string id)
        {
            EntradaIndexador indexador = this.Entradas[id];
            return ((indexador != null) && (indexador.IDParent == null));
        }

        private void DesempilharArquivo()
        {
            this._pilhaArquivos.Pop();
        }

        private void EmpilharArquivo(string arquivo)
        {
            this._pilhaArquivos.Push(arquivo);
        }

        /// <summary>
        /// Drops the hidden library entry after a reparse, so ObterLinhas for that library leaves
        /// it out and it is not written to a database.
        /// </summary>
        private void ExcluirEntradaBibliotecas(string idBiblioteca)
        {
            string key = this.ObterIdEntradaBibliotecas(idBiblioteca);
            this.Entradas.Remove(key);
        }

        public Entradas DeserializarIndexador(string arquivo)
        {
            List<string> linhas = this.ObterLinhasDeArquivo(arquivo, null, true);
            return this.DeserializarIndexador(linhas);
        }

        public Entradas DeserializarIndexador(List<string> linhas)
        {
            return this.DeserializarIndexador(linhas, null);
        }

        /// <summary>
        /// A null list, as CarregarGrupos returns for a missing file, gives null rather than an
        /// empty collection.
        /// </summary>
        public Entradas DeserializarIndexador(List<string> linhas, string idBiblioteca)
        {
            if (linhas == null)
            {
                return null;
            }
            Entradas retorno = new Entradas();
            foreach (string str in linhas)
            {
                this.DeserializaLinha(str, idBiblioteca, retorno);
            }
            return retorno;
        }

        /// <summary>
        /// Reads back the Entradas table that SetarValoresLinha wrote for the linha; a linha with
        /// no database adds nothing. Each entry's IDBiblioteca is overwritten with the library
        /// being loaded, null for the main index, so loaded entries belong to whichever library is
        /// reading them.
        /// </summary>
        private void DeserializaLinha(string entradaLinha, string idBiblioteca, Entradas retorno)
        {
            Hashtable ht = Repositorio.GetRepositorio().ObterListaRegistros(eLocalizacaoRegistro.TYPE_DATABASE, entradaLinha);
            if (ht != null)
            {
                object obj2 = ht[Str.ToUpper("Versao")];
                object obj3 = ht[Str.ToUpper("Revisao")];
                Hashtable hashtable2 = ht[Str.ToUpper("Entradas")] as Hashtable;
                if (hashtable2 != null)
                {
                    foreach (EntradaIndexador indexador in hashtable2.Values)
                    {
                        indexador.IDBiblioteca = idBiblioteca;
                        indexador.Pasta = indexador.Pasta;
                        retorno.Add(indexador.ID, indexador);
                    }
                }
            }
        }

        /// <summary>
        /// Matches only EXPLORERITEM elements that have both TYPE and ID attributes, with TYPE
        /// compared to "group" through Str.Compara; items with no ID are not listed as groups.
        /// </summary>
        private bool EhNodoGrupo(Nodo nodo)
        {
            if (nodo == null)
            {
                return false;
            }
            if (!Str.Compara(nodo.Nome, "EXPLORERITEM"))
            {
                return false;
            }
            Atributo atrb = null;
            if (!nodo.Atributos.TryGet("TYPE", out atrb))
            {
                return false;
            }
            if (!nodo.Atributos.Exists("ID"))
            {
                return false;
            }
            return Str.Compara(atrb.Valor, "group");
        }

        /// <summary>
        /// Reads the DIRECTORY attribute of the explorer control's file, lists only the files
        /// directly inside that folder under PastaDaBiblioteca, and keeps those whose manifest is
        /// valid. A missing attribute gives null, and a folder with no valid files gives an empty
        /// array. The check runs in parallel into a ConcurrentBag, so the order of the array does
        /// not follow the folder listing and can differ between calls.
        /// </summary>
        private string[] ObterArquivosBibliotecasExtras()
        {
            ConcurrentBag<string> retorno = new ConcurrentBag<string>();
            Nodo extplorador = new Nodo(ExploradorCtrl.GetExploradorCtrl().Arquivo);
            if (!extplorador.Atributos.Exists("DIRECTORY"))
            {
                return null;
            }
            string caminhoSistema = Path.Combine(ExploradorCtrl.Instance.PastaDaBiblioteca, extplorador.Atributos["DIRECTORY"].Valor);
            DirectoryInfo d = new DirectoryInfo(caminhoSistema);
            FileInfo[] files = d.GetFiles();
            Parallel.ForEach(files, delegate(FileInfo currentFile)
            {
                if (CatalogManifestEhValido(currentFile.FullName))
                    retorno.Add(currentFile.FullName);
            });
            return retorno.ToArray();
        }

        /// <summary>
        /// Null when there are no extra files or the array is empty; otherwise it holds the subset
        /// whose manifest is disabled or fails to load, in no fixed order.
        /// </summary>
        private string[] ObterArquivosBibliotecasExtrasDesabilitados()
        {
            string[] arquivos = this.ObterArquivosBibliotecasExtras();
            if ((arquivos != null) && (arquivos.Length > 0))
            {
                ConcurrentBag<string> desabilitados = new ConcurrentBag<string>();
                Parallel.ForEach(arquivos, arquivo =>
                    {
                        if (CatalogManifestEstaDesabilitado(arquivo))
                            desabilitados.Add(arquivo);
                    });
                return desabilitados.ToArray();
            }
            return null;
        }

        /// <summary>
        /// A null or empty id gives an empty array, a cached id returns the stored array, and any
        /// other id is computed; an id that is not in the index comes back as null, not as an empty
        /// array.
        /// </summary>
        public string[] ObterCaminho(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return new string[0];
            }
            if (this.Caminhos.ContainsKey(id))
            {
                return this.Caminhos[id];
            }
            return this.ObterCaminho_Entradas(id);
        }

        /// <summary>
        /// The depth sizes the array and the ids are filled from the end. For C under B under A,
        /// depth 3 gives slot 2 = C, slot 1 = B and slot 0 = A, so the result is [A, B, C]. An
        /// unknown id returns null before the cache is touched, so only found ids are stored in
        /// Caminhos.
        /// </summary>
        private string[] ObterCaminho_Entradas(string id)
        {
            int count = this.ObterProfundidade(id);
            if (count == 0)
            {
                return null;
            }
            string[] strArray = new string[count];
            string str = id;
            while (!string.IsNullOrEmpty(str) && (--count >= 0))
            {
                strArray[count] = str;
                EntradaIndexador indexador2;
                // A parent missing from the index ends the walk early; the slots before it stay
                // null.
                str = this.Entradas.TryGetValue(str, out indexador2) ? indexador2.IDParent : null;
            }
            this.Caminhos.Add(id, strArray);
            return strArray;
        }

        /// <summary>
        /// Returns the longest shared leading part of the ids' paths. For [A, B, C] and [A, B, D,
        /// E], maiorIndice starts at 2, stays 2 after Math.Min, and drops to 1 when C and D differ
        /// at j = 2, giving [A, B]. When the first elements already differ the result is an empty
        /// array, and a null or empty list gives null.
        /// </summary>
        public string[] ObterCaminhoComum(List<string> ids)
        {
            if (ids == null)
            {
                return null;
            }
            if (ids.Count < 1)
            {
                return null;
            }
            string[] strArray = this.ObterCaminho(ids[0]);
            // Shorter later paths shrink the bound, so a path that is a prefix of the first one
            // cuts the result.
            int maiorIndice = strArray.Length - 1;
            for (int i = 1; i < ids.Count; i++)
            {
                string[] strArray2 = this.ObterCaminho(ids[i]);
                maiorIndice = Math.Min(maiorIndice, strArray2.Length - 1);
                for (int j = 0; j < strArray2.Length; j++)
                {
                    if (j > maiorIndice)
                    {
                        break;
                    }
                    // Path elements are compared with string !=, so the match is ordinal and
                    // case-sensitive.
                    if (strArray[j] != strArray2[j])
                    {
                        maiorIndice = j - 1;
                        break;
                    }
                }
            }
            // Every array is compared against the first id's path, so the copied prefix always
            // comes from it.
            string[] strArray3 = new string[maiorIndice + 1];
            for (int k = 0; k <= maiorIndice; k++)
            {
                strArray3[k] = strArray[k];
            }
            return strArray3;
        }

        public string ObterCaminhoArvore(string id)
        {
            return this.ObterCaminhoArvore(id, @"\");
        }

        public string ObterCaminhoArvore(string id, string separador)
        {
            return this.ObterCaminhoArvore(id, separador, true, true);
        }

        public string ObterCaminhoArvore(string id, bool incluirRaiz, bool incluirId)
        {
            return this.ObterCaminhoArvore(id, @"\", incluirRaiz, incluirId);
        }

        /// <summary>
        /// A null id or an id not in the index gives null; otherwise the entry overload builds the
        /// string.
        /// </summary>
        public string ObterCaminhoArvore(string id, string separador, bool incluirRaiz, bool incluirId)
        {
            if (id == null)
            {
                return null;
            }
            if (!this.Entradas.ContainsKey(id))
            {
                return null;
            }
            EntradaIndexador entrada = this.Entradas[id];
            return this.ObterCaminhoArvore(entrada, separador, incluirRaiz, incluirId);
        }

        /// <summary>
        /// Walks up from the entry and inserts each step at the front: entries with a parent add
        /// separator plus id, and the top-level entry adds only its id, optionally after the
        /// library root id. For C under B under A, separator "\" and root id R, the result is
        /// "R\A\B\C". With incluirRaiz false it is "A\B\C". With incluirId false the walk starts at
        /// the parent, giving "R\A\B".
        /// </summary>
        public string ObterCaminhoArvore(EntradaIndexador entrada, string separador, bool incluirRaiz, bool incluirId)
        {
            if (entrada == null || separador == null)
            {
                return null;
            }
            StringBuilder retorno = new StringBuilder();
            if (!incluirId)
            {
                entrada = this.Entradas[entrada.IDParent];
            }
            while (entrada != null)
            {
                string s = entrada.ID;
                if (entrada.IDParent != null)
                {
                    s = separador + s;
                    entrada = this.Entradas[entrada.IDParent];
                }
                else
                {
                    if (incluirRaiz)
                    {
                        // The root id comes from the entry's library, or from
                        // ObterBibliotecaOuPadrao's fallback when that id is null.
                        Biblioteca biblio = ExploradorCtrl.GetExploradorCtrl().ObterBibliotecaOuPadrao(entrada.IDBiblioteca);
                        s = biblio.Raiz.Id + separador + s;
                    }
                    entrada = null;
                }
                retorno.Insert(0, s);
            }
            return retorno.ToString();
        }

        public string ObterCaminhoImagem(string id)
        {
            if (id == null)
            {
                return null;
            }
            ItemExplorador item = ExploradorCtrl.GetExploradorCtrl().GetItem(id);
            if (item == null)
            {
                return null;
            }
            return item.Imagem;
        }

        /// <summary>
        /// Used only to shorten paths in error messages. When the base folder, the library's
        /// CaminhoPasta or else the runtime "PastaSistema" value, occurs anywhere in arquivo, the
        /// first base-length characters are cut. For base "C:\Lib" and "C:\Lib\g\x.group", the
        /// result is "\g\x.group".
        /// </summary>
        private string ObterCaminhoRelativoDaPastaSistema(string arquivo, string idBiblioteca)
        {
            string str = arquivo;
            Biblioteca biblio = ExploradorCtrl.GetExploradorCtrl().ObterBibliotecaOuPadrao(idBiblioteca);
            string str2 = (biblio == null) ? (VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaSistema") as string) : biblio.CaminhoPasta;
            if ((str2 != null) && (arquivo.IndexOf(str2) > -1))
            {
                str = str.Substring(str2.Length, str.Length - str2.Length);
            }
            return str;
        }

        public void SerializarIndexador()
        {
            this.SerializarIndexador(false);
        }

        /// <summary>
        /// Writes every main-index linha (IDBiblioteca null) and then the default tags; when
        /// silencioso is false, the version editor and progress messages are shown first.
        /// </summary>
        public void SerializarIndexador(bool silencioso)
        {
            Hashtable linhas = this.ObterLinhas();
            this.SerializarLinhasIndexador(linhas, silencioso);
            this.SerializarTagsDefault();
        }

        /// <summary>
        /// Only a top-level id is written. The user edits that one linha's version attributes in
        /// the editor before its database is rebuilt; tags are not written here.
        /// </summary>
        public void SerializarIndexador(string idLinha)
        {
            if (this.EhLinha(idLinha))
            {
                EntradaIndexador entrada = this.Entradas[idLinha];
                AtributosVersaoColecao valores = new AtributosVersaoColecao();
                AtributosVersao atributosVersao = this.criarAtributosVersao(entrada);
                valores.Add(atributosVersao);
                AttributeVersionEditorBootstrapper.EditAttributeVersions(valores);
                this.SerializarIndexador(atributosVersao);
            }
        }

        /// <summary>
        /// The linha database is destroyed and written again, so no value from an earlier write
        /// survives next to the new Versao, Revisao and Entradas.
        /// </summary>
        private void SerializarIndexador(AtributosVersao atributosVersao)
        {
            if (this.EhLinha(atributosVersao.Linha))
            {
                if (Repositorio.GetRepositorio().ExisteBanco(eLocalizacaoRegistro.TYPE_DATABASE, atributosVersao.Linha))
                {
                    Repositorio.GetRepositorio().DestruirBanco(eLocalizacaoRegistro.TYPE_DATABASE, atributosVersao.Linha);
                }
                this.SetarValoresLinha(atributosVersao);
            }
        }

        /// <summary>
        /// A null or empty table does nothing and shows no dialog. Otherwise the editor runs once
        /// over the whole collection and may change Versao and Revisao before anything is written.
        /// Each linha is then rewritten with its tags, and the progress message shows the linha's
        /// name through ServicoPegaNodo.
        /// </summary>
        private void SerializarLinhasIndexador(Hashtable linhas, bool silencioso)
        {
            if ((linhas != null) && (linhas.Values.Count != 0))
            {
                AtributosVersaoColecao versoes = this.CriarAtributosVersaoColecao(linhas);
                if (!silencioso)
                {
                    AttributeVersionEditorBootstrapper.EditAttributeVersions(versoes);
                }
                foreach (AtributosVersao versao in versoes)
                {
                    if (!silencioso)
                    {
                        FormMessage.GetFormMessage().Show(null, Translator.Translate("${janela_mensagem_comum:jnl_titulo_indexarBiblioteca}"), Translator.Translate("${janela_mensagem_comum:jnl_mensagem_indexarBiblioteca}") + "  " + ServicoPegaNodo.GetServicoPegaNodo().PegaName(versao.Linha));
                    }
                    this.SerializarIndexador(versao);
                    this.SerializarTags(versao.Linha);
                }
                if (!silencioso)
                {
                    FormMessage.GetFormMessage().Hide();
                }
            }
        }

        /// <summary>
        /// The tag database is rebuilt from the TagManager cache for the linha; when the cache
        /// gives null, the database stays absent and the next CarregarTags passes a missing value
        /// along.
        /// </summary>
        private void SerializarTags(string linha)
        {
            string id = this.GetTagsId(linha);
            if (Repositorio.GetRepositorio().ExisteBanco(eLocalizacaoRegistro.TYPE_DATABASE, id))
            {
                Repositorio.GetRepositorio().DestruirBanco(eLocalizacaoRegistro.TYPE_DATABASE, id);
            }
            object taggedItemsCacheObject = TagManager.GetTagManager().GetTaggedItemsCacheObject(linha);
            if (taggedItemsCacheObject != null)
            {
                Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.TYPE_DATABASE, id, "tags", taggedItemsCacheObject);
            }
        }

        /// <summary>
        /// Same rebuild as SerializarTags, but for the default tags, which are kept under the fixed
        /// database "Tags" with a null linha.
        /// </summary>
        private void SerializarTagsDefault()
        {
            string id = "Tags";
            if (Repositorio.GetRepositorio().ExisteBanco(eLocalizacaoRegistro.TYPE_DATABASE, id))
            {
                Repositorio.GetRepositorio().DestruirBanco(eLocalizacaoRegistro.TYPE_DATABASE, id);
            }
            object taggedItemsCacheObject = TagManager.GetTagManager().GetTaggedItemsCacheObject(null);
            if (taggedItemsCacheObject != null)
            {
                Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.TYPE_DATABASE, id, "tags", taggedItemsCacheObject);
            }
        }

        /// <summary>
        /// The Entradas value holds the linha and all its descendants, so DeserializaLinha can
        /// rebuild the whole subtree from this one database.
        /// </summary>
        private void SetarValoresLinha(AtributosVersao valores)
        {
            Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.TYPE_DATABASE, valores.Linha, "Versao", valores.Versao);
            Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.TYPE_DATABASE, valores.Linha, "Revisao", valores.Revisao);
            Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.TYPE_DATABASE, valores.Linha, "Entradas", this.ObterEntradasDoGrupo(valores.Linha));
        }

        /// <summary>
        /// Scans every entry and walks each one's ancestors, so the cost grows with the number of
        /// entries times their depth. An id that is not a linha gives an empty table; otherwise the
        /// linha itself is added after its descendants.
        /// </summary>
        private Hashtable ObterEntradasDoGrupo(string id)
        {
            Hashtable ht = new Hashtable();
            if (this.EhLinha(id))
            {
                foreach (EntradaIndexador indexador in this.Entradas.Values)
                {
                    if (this.EhFilhoDe(indexador.ID, id))
                    {
                        ht.Add(indexador.ID, indexador);
                    }
                }
                ht.Add(id, this.Entradas[id]);
            }
            return ht;
        }

        public Hashtable ObterLinhas()
        {
            return this.ObterLinhas(null);
        }

        public Hashtable ObterLinhas(string idBiblioteca)
        {
            return this.ObterLinhas(idBiblioteca, false);
        }

        public Hashtable ObterLinhas(bool bibliotecasDinamicas)
        {
            return this.ObterLinhas(null, bibliotecasDinamicas);
        }

        /// <summary>
        /// Selects top-level entries whose IDBiblioteca equals idBiblioteca ordinally (null matches
        /// the main index), or every top-level entry when bibliotecasDinamicas is true.
        /// </summary>
        private Hashtable ObterLinhas(string idBiblioteca, bool bibliotecasDinamicas)
        {
            Hashtable ht = new Hashtable();
            foreach (EntradaIndexador indexador in this.Entradas.Values)
            {
                if ((this.EhLinha(indexador.ID) && (bibliotecasDinamicas || string.Equals(indexador.IDBiblioteca, idBiblioteca, StringComparison.Ordinal))))
                {
                    ht.Add(indexador.ID, indexador);
                }
            }
            return ht;
        }

        /// <summary>
        /// Combines the top-level group ids of the file, the hidden library entry when asked, and
        /// the extra library ids. The last step can start a full Reindexar, and for a missing file
        /// it receives a null list.
        /// </summary>
        private List<string> ObterLinhasDeArquivo(string arquivo, string idBiblioteca, bool adicionarEntradaBibliotecas)
        {
            List<string> linhas = this.CarregarGrupos(arquivo, idBiblioteca);
            if (adicionarEntradaBibliotecas && (linhas != null))
            {
                linhas.Add(this.ObterIdEntradaBibliotecas(idBiblioteca));
            }
            this.AdicionarLinhasBibliotecasExtras(linhas);
            return linhas;
        }

        /// <summary>
        /// Unknown ids are cached with depth 0 as well, so an id added later keeps answering 0
        /// until Reindexar clears the cache.
        /// </summary>
        private int ObterProfundidade(string id)
        {
            int retorno = 0;
            if (!this.Profundidades.TryGetValue(id, out retorno))
            {
                retorno = this.ObterProfundidade_Entradas(id);
                this.Profundidades.Add(id, retorno);
            }
            return retorno;
        }

        /// <summary>
        /// A top-level entry gives 1 and each step down adds 1, so C under B under A gives 3. A
        /// parent id missing from the index ends the count, with that missing parent counting 0.
        /// </summary>
        private int ObterProfundidade_Entradas(string id)
        {
            if (id == null)
            {
                return 0;
            }
            if (!this.Entradas.ContainsKey(id))
            {
                return 0;
            }
            int retorno = 1;
            if (this.Entradas[id] != null)
            {
                retorno = this.ObterProfundidade_Entradas(this.Entradas[id].IDParent) + 1;
            }
            return retorno;
        }

        /// <summary>
        /// A null or empty id gives null without a lookup.
        /// </summary>
        public EntradaIndexador GetItem(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return this.Entradas[id];
        }

        /// <summary>
        /// Finds the entry whose model file is the library folder joined with Pasta and
        /// CaminhoModelo, and returns the first match from a linear scan. The library folder comes
        /// from the file passed in, not from each entry's IDBiblioteca. A missing file, an unknown
        /// library or an empty library folder gives null.
        /// </summary>
        public EntradaIndexador GetItem(FileInfo modelFile)
        {
            if (modelFile == null)
            {
                return null;
            }
            if (!modelFile.Exists)
            {
                return null;
            }
            Biblioteca biblio = ExploradorCtrl.GetExploradorCtrl().ObterBiblioteca(modelFile);
            if (biblio == null)
            {
                return null;
            }
            String bibliotecaPath = biblio.CaminhoPasta;
            if (string.IsNullOrEmpty(bibliotecaPath))
            {
                return null;
            }
            foreach (EntradaIndexador index in this.Entradas.Values)
            {
                if (!string.IsNullOrEmpty(index.CaminhoModelo))
                {
                    string modelPath = System.IO.Path.Combine(bibliotecaPath, index.Pasta);
                    modelPath = System.IO.Path.Combine(modelPath, index.CaminhoModelo);
                    if (Str.Compara(modelFile.FullName, modelPath))
                    {
                        return index;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Climbs IDParent links up to the top-level ancestor and returns its id; a parent link
        /// that gives no entry returns null. A top-level entry returns its own id.
        /// </summary>
        private string GetLinha(EntradaIndexador entradaIndexador)
        {
            while (entradaIndexador.IDParent != null)
            {
                entradaIndexador = this.Entradas[entradaIndexador.IDParent];
                if (entradaIndexador == null)
                {
                    return null;
                }
            }
            return entradaIndexador.ID;
        }

        public EntradaIndexador GetParent(EntradaIndexador entrada)
        {
            if (entrada == null)
            {
                return null;
            }
            return this.GetItem(entrada.IDParent);
        }

        public void IniciarBibliotecaDinamica(Biblioteca biblioteca)
        {
            this.IniciarBibliotecaDinamica(biblioteca, false);
        }

        /// <summary>
        /// The library id is recorded before loading, so Reindexar replays this library even when
        /// the load falls back to a reparse. The library's databases are read when they are
        /// consistent; a load failure, or any missing database, starts a reparse and rewrite
        /// instead. The caller's current library is restored at the end.
        /// </summary>
        public void IniciarBibliotecaDinamica(Biblioteca biblioteca, bool silencioso)
        {
            if (biblioteca != null)
            {
                this.BibliotecasInicializacaoAnterior.Add(biblioteca.Id);
                Repositorio repositorio = Repositorio.GetRepositorio();
                Symeza.DynamicLibraries.Library library = repositorio.CurrentDynamicLibrary;
                repositorio.CurrentDynamicLibrary = LibraryManager.GetInstance().ActiveLibraries[biblioteca.Id];
                if (this.IndexadorEstaConsistente(biblioteca.CaminhoArquivo, biblioteca.Id))
                {
                    try
                    {
                        this.CarregarEntradasBibliotecaDinamica(biblioteca);
                    }
                    catch
                    {
                        this.RecarregarEntradasBibliotecaDinamica(biblioteca, silencioso);
                    }
                }
                else
                {
                    this.RecarregarEntradasBibliotecaDinamica(biblioteca, silencioso);
                }
                repositorio.CurrentDynamicLibrary = library;
            }
        }

        /// <summary>
        /// The folder stack is reset to the empty base before parsing. Entries are stamped with the
        /// library id, the hidden library entry is removed, and then only this library's linhas are
        /// written, so other libraries and the main index are not rewritten.
        /// </summary>
        private void RecarregarEntradasBibliotecaDinamica(Biblioteca biblioteca, bool silencioso)
        {
            this._pilhaPastas.Clear();
            this._pilhaPastas.Push(string.Empty);
            this.ProcessarArquivoXml(biblioteca.CaminhoArquivo, null, biblioteca.Id);
            this.ExcluirEntradaBibliotecas(biblioteca.Id);
            Hashtable linhas = this.ObterLinhas(biblioteca.Id);
            this.SerializarLinhasIndexador(linhas, silencioso);
        }

        /// <summary>
        /// A missing file leaves all state untouched, including ArquivoInicializacaoAnterior.
        /// Otherwise the dynamic library list is cleared, so IniciarBibliotecaDinamica must be
        /// called after Iniciar for Reindexar to replay those libraries.
        /// </summary>
        public void Iniciar(string arquivo)
        {
            if (File.Exists(arquivo))
            {
                this.InicializarTags();
                this.ArquivoInicializacaoAnterior = arquivo;
                this.BibliotecasInicializacaoAnterior.Clear();
                if (this.IndexadorEstaConsistente(arquivo, null))
                {
                    try
                    {
                        this.CarregarEntradasIndexador(arquivo);
                        return;
                    }
                    catch
                    {
                        // Tags are set up again before the reparse so that tags half-loaded from
                        // the databases are dropped, and AdicionarTags can fill them again from
                        // the XML.
                        this.InicializarTags();
                        this.RecarregarEntradas(arquivo, false);
                        return;
                    }
                }
                this.RecarregarEntradas(arquivo, false);
            }
        }

        /// <summary>
        /// The TagManager is set up with the runtime's "TagsFolder" object and the current language
        /// id.
        /// </summary>
        private void InicializarTags()
        {
            TagManager.GetTagManager().Initialize(VSARuntime.GetRuntime().ObterInstanciaObjeto("TagsFolder") as string, GestorIdiomas.GetGestorIdiomas().IdiomaAtual.Id);
        }

        private bool IndexadorEstaConsistente(string arquivo, string idBiblioteca)
        {
            return this.LinhasEstaoConsistentes(arquivo, idBiblioteca);
        }

        /// <summary>
        /// Consistent means the file exists and every top-level group it lists already has a
        /// database. A file with no groups counts as consistent, and a missing file does not.
        /// </summary>
        private bool LinhasEstaoConsistentes(string arquivo, string idBiblioteca)
        {
            List<string> linhas = this.CarregarGrupos(arquivo, idBiblioteca);
            if (linhas == null)
            {
                return false;
            }
            foreach (string str in linhas)
            {
                if (!Repositorio.GetRepositorio().ExisteBanco(eLocalizacaoRegistro.TYPE_DATABASE, str))
                {
                    return false;
                }
            }
            return true;
        }

        public void ProcessarArquivoXml(string arquivo)
        {
            this.ProcessarArquivoXml(arquivo, null);
        }

        public void ProcessarArquivoXml(string arquivo, XmlNameTable xnt)
        {
            this.ProcessarArquivoXml(arquivo, xnt, null);
        }

        /// <summary>
        /// A missing file only shows an error dialog. Otherwise the file is pushed for the whole
        /// parse, the hidden library entry is ensured, and the content is opened either as
        /// decrypted text in memory or straight from disk. It is then read through
        /// ProcessarXmlReader, and the file is popped after the finally block. Errors other than
        /// decryption are shown in a dialog and parsing of the parent file continues.
        /// </summary>
        public void ProcessarArquivoXml(string arquivo, XmlNameTable xnt, string idBiblioteca)
        {
            if (!File.Exists(arquivo))
            {
                DialogoErro dialogoErro = new DialogoErro("Reindexando grupo inexistente", "Reindexando bibliotecas", string.Format("Grupo {0} é referenciado em outro .Group mas não existe.", this.ObterCaminhoRelativoDaPastaSistema(arquivo, idBiblioteca)));
                dialogoErro.Show();
            }
            else
            {
                this.EmpilharArquivo(arquivo);
                Stream stream = null;
                bool encrypted = false;
                try
                {
                    this.CriarEntradaBibliotecas(arquivo, idBiblioteca);
                    if (Nodo.CheckIfEncrypted(arquivo))
                    {
                        try
                        {
                            string file = Nodo.Decrypt(arquivo);
                            // Decrypted text is turned back into UTF-8 bytes, so XmlTextReader
                            // reads it as if from a UTF-8 file.
                            stream = new MemoryStream(Encoding.UTF8.GetBytes(file));
                        }
                        catch (Exception)
                        {
                            // The stream stays null here, so the BufferedStream constructor below
                            // throws ArgumentNullException; the catch then takes the encrypted
                            // branch and calls Nodo.ThrowCryptError instead of showing the generic
                            // dialog.
                            encrypted = true;
                        }
                    }
                    else
                    {
                        stream = new FileStream(arquivo, FileMode.Open, FileAccess.Read);
                    }
                    using (BufferedStream stream2 = new BufferedStream(stream))
                    {
                        XmlTextReader reader;
                        if (xnt == null)
                        {
                            reader = new XmlTextReader(stream2);
                        }
                        else
                        {
                            // Passing the outer reader's name table lets nested files share
                            // element and attribute name strings with their parent file.
                            reader = new XmlTextReader(stream2, xnt);
                        }
                        this.ProcessarXmlReader(reader, idBiblioteca);
                        reader.Close();
                    }
                }
                catch (Exception exception)
                {
                    if (encrypted)
                    {
                        Nodo.ThrowCryptError();
                    }
                    else
                    {
                        DialogoErro erro2 = new DialogoErro("Erro ao carregar " + arquivo + ". . .", null, null, exception, null);
                        erro2.Show();
                    }
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
                this.DesempilharArquivo();
            }
        }

        /// <summary>
        /// Adds an extra library file as a group under the current parent, with its id taken from
        /// the file name without extension, the current folder and a fixed order value. Its own
        /// file is then parsed with that id on the parent stack. At the root the parent stack is
        /// empty, so these groups become linhas. An id already in use shows the duplicate-id dialog
        /// instead.
        /// </summary>
        private void ProcessarDoArquivo_ExplorerItem(string arquivo, string idBiblioteca)
        {
            string str = null;
            if (this._pilhaParents.Count != 0)
            {
                str = this._pilhaParents.Peek();
            }
            string primeiroValor = Path.GetFileNameWithoutExtension(arquivo);
            bool flag = true;
            EntradaIndexador item = new EntradaIndexador();
            item.ID = primeiroValor;
            item.IDParent = str;
            item.IDBiblioteca = idBiblioteca;
            item.Pasta = this._pilhaPastas.Peek();
            item.NomeArquivo = arquivo;
            item.Order = 0x29a;
            item.Tipo = eTipoEntrada.Grupo;
            if (this.Entradas[primeiroValor] == null)
            {
                this.Entradas.Add(primeiroValor, item);
                if (flag)
                {
                    this._pilhaParents.Push(primeiroValor);
                    this.ProcessarArquivoXml(item.Arquivo, null, idBiblioteca);
                    this._pilhaParents.Pop();
                    return;
                }
            }
            else
            {
                string nomeArquivo = this.Entradas[str].Arquivo;
                string iDParent = this.Entradas[primeiroValor].IDParent;
                string str5 = this.Entradas[iDParent].Arquivo;
                string mensagem = "O ID [" + primeiroValor + "] usado em " + nomeArquivo + " já é usado no grupo com ID [" + iDParent + "] e arquivo " + str5;
                new DialogoErro("Carregando Indexador", "", mensagem, null, null).Show();
            }
        }

        /// <summary>
        /// Runs in order: it finds the root element and applies "invisible", pushes the folder, and
        /// skips to ExplorerItemCollection, taking any models element met on the way. It then reads
        /// the items, and looks for a Models element after the collection only when the owning
        /// group has no model path yet. The owner is the parent on top of the stack, or the hidden
        /// library entry for a root file. The final Pop balances the folder push.
        /// </summary>
        private void ProcessarXmlReader(XmlTextReader reader, string idBiblioteca)
        {
            if (reader != null)
            {
                if (this.ProcessarXmlReader_MoverParaNodoPrincipal(reader) && (this.ProcessarXmlReader_EmpilharDiretorio(reader) && this.ProcessarXmlReader_MoverParaExplorerItemCollection(reader, idBiblioteca)))
                {
                    this.ProcessarXmlReader_ProcessarExplorerItemCollection(reader, idBiblioteca);
                    string chav = null;
                    if (this._pilhaParents.Count > 0)
                    {
                        chav = this._pilhaParents.Peek();
                    }
                    else
                    {
                        chav = this.ObterIdEntradaBibliotecas(idBiblioteca);
                    }
                    if ((this.Entradas[chav].CaminhoModelo == null) && this.ProcessarXmlReader_MoverParaModels(reader))
                    {
                        this.ProcessarXmlReader_ProcessarNodoModels(reader, idBiblioteca);
                    }
                }
                this._pilhaPastas.Pop();
            }
        }

        /// <summary>
        /// Pushes the current folder combined with the "directory" attribute, so "Motores" over ""
        /// gives "Motores" and a nested "Bombas" gives "Motores\Bombas". When there is no such
        /// attribute the top is pushed again, so the Pop in ProcessarXmlReader always has a push to
        /// match.
        /// </summary>
        private bool ProcessarXmlReader_EmpilharDiretorio(XmlReader reader)
        {
            reader.MoveToFirstAttribute();
            do
            {
                if (string.Compare(reader.LocalName, "directory", true) == 0)
                {
                    this._pilhaPastas.Push(Path.Combine(this._pilhaPastas.Peek(), reader.Value));
                    return true;
                }
            }
            while (reader.MoveToNextAttribute());
            this._pilhaPastas.Push(this._pilhaPastas.Peek());
            return true;
        }

        /// <summary>
        /// Reads the item's attributes by case-insensitive name: "chave" or "id" gives the ID,
        /// "def" the file name, "tags" and "aggregateTags" the tag lists, and "type" whether it is
        /// a group. Items with no ID are ignored. At root level an item is kept only when its file
        /// exists, but nested items are always kept. Group items push their id and parse their own
        /// file recursively.
        /// </summary>
        private void ProcessarXmlReader_ExplorerItem(XmlTextReader reader, int order, string idBiblioteca)
        {
            string str = null;
            if (this._pilhaParents.Count != 0)
            {
                str = this._pilhaParents.Peek();
            }
            if (reader.HasAttributes)
            {
                string str2 = null;
                string str3 = null;
                string str4 = null;
                string str5 = null;
                bool flag = false;
                reader.MoveToFirstAttribute();
                do
                {
                    if ((string.Compare(reader.LocalName, "chave", true) == 0) || (string.Compare(reader.LocalName, "id", true) == 0))
                    {
                        str2 = reader.Value;
                    }
                    else if (string.Compare(reader.LocalName, "def", true) == 0)
                    {
                        str3 = reader.Value;
                    }
                    else if (string.Compare(reader.LocalName, "tags", true) == 0)
                    {
                        str4 = reader.Value;
                    }
                    else if (string.Compare(reader.LocalName, "aggregateTags", true) == 0)
                    {
                        str5 = reader.Value;
                    }
                    else if (string.Compare(reader.LocalName, "type", true) == 0)
                    {
                        flag = string.Compare(reader.Value, "group", true) == 0;
                    }
                }
                while (reader.MoveToNextAttribute());
                if (str2 != null)
                {
                    EntradaIndexador item = new EntradaIndexador();
                    item.ID = str2;
                    item.IDParent = str;
                    item.IDBiblioteca = idBiblioteca;
                    item.Pasta = this._pilhaPastas.Peek();
                    item.NomeArquivo = str3;
                    // Order is the item's 1-based position in its collection, which
                    // ReordenarEntradas and AdicionarEntrada compare between siblings.
                    item.Order = order;
                    if ((File.Exists(item.Arquivo) || (str != null)))
                    {
                        if (flag)
                        {
                            item.Tipo = eTipoEntrada.Grupo;
                        }
                        if (this.Entradas[str2] == null)
                        {
                            this.Entradas.Add(str2, item);
                            if (!string.IsNullOrEmpty(str4))
                            {
                                // Tags are added after the entry is in the index, because
                                // AdicionarTags finds the linha through the entry's parents.
                                this.AdicionarTags(item, str4);
                            }
                            if (!string.IsNullOrEmpty(str5))
                            {
                                this.AdicionarTags(item, str5);
                            }
                            if (flag)
                            {
                                this._pilhaParents.Push(str2);
                                this.ProcessarArquivoXml(item.Arquivo, reader.NameTable, idBiblioteca);
                                this._pilhaParents.Pop();
                            }
                            else if (!File.Exists(item.Arquivo))
                            {
                                // Only reachable for nested items, because a root-level item
                                // without a file is already dropped above.
                                DialogoErro dialogoErro = new DialogoErro("Reindexando entidade inexistente", "Reindexando bibliotecas", "Entidade " + this.ObterCaminhoRelativoDaPastaSistema(item.Arquivo, idBiblioteca) + " é referenciado em um .Group mas não existe.");
                                dialogoErro.Show();
                            }
                        }
                        else
                        {
                            string nomeArquivo = this.Entradas[str].Arquivo;
                            string iDParent = this.Entradas[str2].IDParent;
                            string str8 = this.Entradas[iDParent].Arquivo;
                            string mensagem = "O ID [" + str2 + "] usado em " + nomeArquivo + " já é usado no grupo com ID [" + iDParent + "] e arquivo " + str8;
                            new DialogoErro("Carregando Indexador", "", mensagem, null, null).Show();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads forward until the collection element starts, and handles any models element found
        /// before it at once. It returns false at the end of the file, in which case
        /// ProcessarXmlReader reads no items from this file.
        /// </summary>
        private bool ProcessarXmlReader_MoverParaExplorerItemCollection(XmlTextReader reader, string idBiblioteca)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (string.Compare(reader.LocalName, "ExplorerItemCollection", true) == 0)
                    {
                        return true;
                    }
                    if (string.Compare(reader.LocalName, "models", true) == 0)
                    {
                        this.ProcessarXmlReader_ProcessarNodoModels(reader, idBiblioteca);
                    }
                }
            }
            return false;
        }

        private bool ProcessarXmlReader_MoverParaModels(XmlTextReader reader)
        {
            while (reader.Read())
            {
                if ((reader.NodeType == XmlNodeType.Element) && (string.Compare(reader.LocalName, "Models", true) == 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves to the first element, then looks for an "invisible" attribute. Any value other
        /// than "n" marks the group whose file is being read, the top of the parent stack, as
        /// GrupoOculto. Inside the do-while, continue jumps to the MoveToNextAttribute condition,
        /// so attributes after it are still checked. The result is false only when the file has no
        /// element.
        /// </summary>
        private bool ProcessarXmlReader_MoverParaNodoPrincipal(XmlReader reader)
        {
            while (!reader.EOF && (reader.NodeType != XmlNodeType.Element))
            {
                reader.Read();
            }
            reader.MoveToFirstAttribute();
            do
            {
                if (string.Compare(reader.LocalName, "invisible", true) == 0)
                {
                    if (string.Compare(reader.Value, "n", true) == 0)
                    {
                        continue;
                    }
                    string str = null;
                    if (this._pilhaParents.Count != 0)
                    {
                        str = this._pilhaParents.Peek();
                    }
                    EntradaIndexador indexador = this.Entradas[str];
                    if (indexador != null)
                    {
                        indexador.Tipo = eTipoEntrada.GrupoOculto;
                    }
                }
            }
            while (reader.MoveToNextAttribute());
            return !reader.EOF;
        }

        /// <summary>
        /// Returns true at each ExplorerItem start element and false at the collection's end tag or
        /// the end of the file, so the caller's loop covers exactly one collection.
        /// </summary>
        private bool ProcessarXmlReader_MoverParaProximoExplorerItem(XmlTextReader reader)
        {
            if (reader == null)
            {
                return false;
            }
            if (reader.EOF)
            {
                return false;
            }
            while (reader.Read())
            {
                if ((reader.NodeType == XmlNodeType.EndElement) && (string.Compare(reader.LocalName, "ExplorerItemCollection", true) == 0))
                {
                    return false;
                }
                if ((reader.NodeType == XmlNodeType.Element) && (string.Compare(reader.LocalName, "ExplorerItem", true) == 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Numbers items from 1 in document order. After the root file's items (only one file on
        /// the stack), each extra library file is added as a group; nested files have two or more
        /// files on the stack and skip this, so extras are added once per root parse.
        /// </summary>
        private void ProcessarXmlReader_ProcessarExplorerItemCollection(XmlTextReader reader, string idBiblioteca)
        {
            int order = 1;
            while (this.ProcessarXmlReader_MoverParaProximoExplorerItem(reader))
            {
                this.ProcessarXmlReader_ExplorerItem(reader, order, idBiblioteca);
                order++;
            }
            if (this._pilhaArquivos.Count < 2)
            {
                string[] extras = this.ObterArquivosBibliotecasExtras();
                if (extras != null)
                {
                    foreach (string extra in extras)
                    {
                        order = 1;
                        this.ProcessarDoArquivo_ExplorerItem(Path.GetFileName(extra), idBiblioteca);
                    }
                }
            }
        }

        /// <summary>
        /// A "def" attribute sets the model path of the current parent group, or of the hidden
        /// library entry when a root file is being read; other attributes are ignored.
        /// </summary>
        private void ProcessarXmlReader_ProcessarNodoModels(XmlReader reader, string idBiblioteca)
        {
            reader.MoveToFirstAttribute();
            do
            {
                if (string.Compare(reader.LocalName, "def", true) == 0)
                {
                    string str = null;
                    if (this._pilhaParents.Count > 0)
                    {
                        str = this._pilhaParents.Peek();
                    }
                    else
                    {
                        str = this.ObterIdEntradaBibliotecas(idBiblioteca);
                    }
                    this.Entradas[str].CaminhoModelo = reader.Value;
                }
            }
            while (reader.MoveToNextAttribute());
        }

        /// <summary>
        /// Clears the index, parses the whole tree from XML, and writes every main-index linha and
        /// the default tags back to the databases.
        /// </summary>
        private void RecarregarEntradas(string arquivo, bool silencioso)
        {
            this.Entradas.Clear();
            this.CarregarEntradasSemBanco(arquivo);
            this.SerializarIndexador(silencioso);
        }

        public void Reindexar()
        {
            this.Reindexar(false);
        }

        /// <summary>
        /// Empties the path and depth caches, reparses the main file, and then reparses and
        /// rewrites each recorded dynamic library under its own repository library. The start and
        /// end triggers bracket the work, and the caller's library is restored afterwards. The main
        /// parse clears Entradas, which is why every library has to be read again.
        /// </summary>
        public void Reindexar(bool silencioso)
        {
            this._cargaConcluida = false;
            GestorComandos.GetGestorComandos().DispararGatilho("IniciouReindexarIndexador");
            this.Profundidades.Clear();
            this.Caminhos.Clear();
            this.RecarregarEntradas(this.ArquivoInicializacaoAnterior, silencioso);
            if (this.BibliotecasInicializacaoAnterior != null)
            {
                Repositorio repositorio = Repositorio.GetRepositorio();
                LibraryManager manager = LibraryManager.GetInstance();
                Symeza.DynamicLibraries.Library library = repositorio.CurrentDynamicLibrary;
                foreach (string str in this.BibliotecasInicializacaoAnterior)
                {
                    repositorio.CurrentDynamicLibrary = manager.ActiveLibraries[str];
                    this.RecarregarEntradasBibliotecaDinamica(ExploradorCtrl.GetExploradorCtrl().Bibliotecas[str], false);
                }
                repositorio.CurrentDynamicLibrary = library;
            }
            GestorComandos.GetGestorComandos().DispararGatilho("FinalizouReindexarIndexador");
            this._cargaConcluida = true;
        }

        /// <summary>
        /// Collects the IDs of group items in the file's EXPLORERITEMCOLLECTION. A group with a DEF
        /// whose file does not exist under the root DIRECTORY folder is skipped; a group with no
        /// DEF is always listed. The single EntradaIndexador is reused only to build each
        /// candidate's file path through Arquivo.
        /// </summary>
        private void PercorreGrupo(Nodo nodoRaiz, List<string> retorno, string idBiblioteca)
        {
            string str = null;
            Atributo atrb = null;
            if (nodoRaiz.Atributos.TryGet("DIRECTORY", out atrb))
            {
                str = atrb.Valor;
            }
            Nodo valor = nodoRaiz.Filhos["EXPLORERITEMCOLLECTION"];
            if (valor != null)
            {
                EntradaIndexador indexador = new EntradaIndexador();
                foreach (Nodo nodo2 in valor.Filhos)
                {
                    if (this.EhNodoGrupo(nodo2))
                    {
                        if (nodo2.Atributos.TryGet("DEF", out atrb))
                        {
                            indexador.NomeArquivo = null;
                            indexador.IDBiblioteca = idBiblioteca;
                            indexador.Pasta = str;
                            indexador.NomeArquivo = atrb.Valor;
                            if (!File.Exists(indexador.Arquivo))
                            {
                                continue;
                            }
                        }
                        retorno.Add(nodo2.Atributos["ID"].Valor);
                    }
                }
            }
        }

        public void AdicionarEntrada(EntradaIndexador novaEntrada)
        {
            this.AdicionarEntrada(novaEntrada, false);
        }

        /// <summary>
        /// Gives the entry the order after the highest one among entries with the same parent:
        /// siblings with orders 1, 2 and 5 give 6, and no siblings give 0. An id already present is
        /// not added, but the passed object's Order is still changed. With serializar, the entry is
        /// also added to its linha's stored Entradas table.
        /// </summary>
        public void AdicionarEntrada(EntradaIndexador novaEntrada, bool serializar)
        {
            novaEntrada.Order = 0;
            foreach (EntradaIndexador indexador in this.Entradas.Values)
            {
                if (Str.Compara(indexador.IDParent, novaEntrada.IDParent) && (indexador.Order >= novaEntrada.Order))
                {
                    novaEntrada.Order = indexador.Order + 1;
                }
            }
            if (!this.Entradas.ContainsKey(novaEntrada.ID))
            {
                this.Entradas.Add(novaEntrada.ID, novaEntrada);
                if (serializar)
                {
                    this.AdicionarEntrada_Serializar(novaEntrada);
                }
            }
        }

        public void AlterarFileNameEntrada(string id, string fileName)
        {
            this.AlterarFileNameEntrada(id, fileName, false);
        }

        /// <summary>
        /// Sets the new file name on the direct children of id and on the entry itself. The entry
        /// is then removed and added again, so AdicionarEntrada also moves it to the last order
        /// among its siblings. Serializing goes through the same id-change path with the id
        /// unchanged.
        /// </summary>
        public void AlterarFileNameEntrada(string id, string fileName, bool serializar)
        {
            foreach (EntradaIndexador indexador in this.Entradas.Values)
            {
                if (Str.Compara(indexador.IDParent, id))
                {
                    indexador.NomeArquivo = fileName;
                }
            }
            EntradaIndexador entrada = this.Entradas[id];
            if (entrada != null)
            {
                entrada.NomeArquivo = fileName;
                this.Entradas.Remove(id);
                entrada.ID = id;
                this.AdicionarEntrada(entrada);
                if (serializar)
                {
                    this.AlterarIDEntrada_Serializar(id, entrada);
                }
            }
        }

        public void AlterarIDEntrada(string idAtual, string idNovo)
        {
            this.AlterarIDEntrada(idAtual, idNovo, false);
        }

        /// <summary>
        /// Moves the direct children to the new id, and re-keys the entry, which also sends it to
        /// the end of its siblings' order. Grandchildren need no change because their parent ids do
        /// not change. The Caminhos and Profundidades caches are not updated here.
        /// </summary>
        public void AlterarIDEntrada(string idAtual, string idNovo, bool serializar)
        {
            foreach (EntradaIndexador indexador in this.Entradas.Values)
            {
                if (Str.Compara(indexador.IDParent, idAtual))
                {
                    indexador.IDParent = idNovo;
                }
            }
            EntradaIndexador entrada = this.Entradas[idAtual];
            if (entrada != null)
            {
                this.Entradas.Remove(idAtual);
                entrada.ID = idNovo;
                this.AdicionarEntrada(entrada);
                if (serializar)
                {
                    this.AlterarIDEntrada_Serializar(idAtual, entrada);
                }
            }
        }

        /// <summary>
        /// The entry is appended to its linha's stored Entradas table, and a new table is started
        /// when none is stored. Hashtable.Add throws ArgumentException if the id is already in the
        /// stored table.
        /// </summary>
        private void AdicionarEntrada_Serializar(EntradaIndexador novaEntrada)
        {
            Repositorio repositorio = Repositorio.GetRepositorio();
            string linha = this.GetLinha(novaEntrada);
            Hashtable ht = repositorio.ObterValor(eLocalizacaoRegistro.TYPE_DATABASE, linha, "Entradas") as Hashtable;
            if (ht == null)
            {
                ht = new Hashtable();
            }
            ht.Add(novaEntrada.ID, novaEntrada);
            repositorio.SetarValor(eLocalizacaoRegistro.TYPE_DATABASE, linha, "Entradas", ht);
        }

        /// <summary>
        /// When the entry is top-level, its linha is the new id, so the table is read from the old
        /// database, the old database is destroyed, and the table is written under the new id.
        /// Renaming top-level "A" to "B" moves A's table into database "B". For deeper entries the
        /// linha's table is updated in place.
        /// </summary>
        private void AlterarIDEntrada_Serializar(string idAtual, EntradaIndexador entrada)
        {
            string linha = this.GetLinha(entrada);
            Repositorio repositorio = Repositorio.GetRepositorio();
            Hashtable ht = null;
            if (string.Equals(linha, entrada.ID))
            {
                ht = repositorio.ObterValor(eLocalizacaoRegistro.TYPE_DATABASE, idAtual, "Entradas") as Hashtable;
                repositorio.DestruirBanco(eLocalizacaoRegistro.TYPE_DATABASE, idAtual);
            }
            else
            {
                ht = repositorio.ObterValor(eLocalizacaoRegistro.TYPE_DATABASE, linha, "Entradas") as Hashtable;
            }
            ht.Remove(idAtual);
            ht.Add(entrada.ID, entrada);
            repositorio.SetarValor(eLocalizacaoRegistro.TYPE_DATABASE, linha, "Entradas", ht);
        }

        public void AlterarPastaEntrada(string idEntrada, string pasta)
        {
            this.AlterarPastaEntrada(idEntrada, pasta, false);

        }

        /// <summary>
        /// The non-recursive form changes only the entry's folder; in the recursive form, folders
        /// equal to or below the item's full path are rewritten to the new folder.
        /// </summary>
        public void AlterarPastaEntrada(string idEntrada, string pasta, bool recursivo)
        {
            ItemExplorador item = ExploradorCtrl.GetExploradorCtrl().GetItem(idEntrada);
            if (item == null)
            {
                return;
            }
            string caminhoAtual = item.ObterCaminhoCompleto();
            EntradaIndexador entrada = Entradas[idEntrada];
            if (recursivo)
            {
                foreach (EntradaIndexador indexador in this.Entradas.Values)
                {
                    if (indexador.Pasta.StartsWith(caminhoAtual + System.IO.Path.DirectorySeparatorChar, StringComparison.InvariantCultureIgnoreCase))
                    {
                        indexador.Pasta = indexador.Pasta.Replace(caminhoAtual, pasta);
                    }
                    else if (Str.Compara(indexador.Pasta, caminhoAtual))
                    {
                        indexador.Pasta = pasta;
                    }
                }
            }
            else if (entrada != null)
            {
                entrada.Pasta = pasta;
            }
        }

        public void RemoverEntrada(string idEntrada)
        {
            this.RemoverEntrada(idEntrada, false);
        }

        /// <summary>
        /// The entry is fetched before it is removed because serialization needs its library and
        /// linha. Its children stay in the index.
        /// </summary>
        public void RemoverEntrada(string idEntrada, bool serializar)
        {
            EntradaIndexador entrada = null;
            if (serializar)
            {
                entrada = this.GetItem(idEntrada);
            }
            this.Entradas.Remove(idEntrada);
            if (serializar)
            {
                this.RemoverEntrada_Serializar(entrada);
            }
        }

        /// <summary>
        /// Runs under the entry's library. The entry is removed from its linha's stored table, and
        /// the database is destroyed when that leaves the table empty, otherwise the table is
        /// written back. GetLinha still works after removal from the index, because a top-level
        /// entry returns its own id and the parents of a deeper entry remain.
        /// </summary>
        private void RemoverEntrada_Serializar(EntradaIndexador entrada)
        {
            Repositorio repositorio = Repositorio.GetRepositorio();
            Symeza.DynamicLibraries.Library library = repositorio.CurrentDynamicLibrary;
            repositorio.CurrentDynamicLibrary = LibraryManager.GetInstance().ActiveLibraries[entrada.IDBiblioteca];
            string linha = this.GetLinha(entrada);
            Hashtable ht = repositorio.ObterValor(eLocalizacaoRegistro.TYPE_DATABASE, linha, "Entradas") as Hashtable;
            ht.Remove(entrada.ID);
            if (ht.Count == 0)
            {
                repositorio.DestruirBanco(eLocalizacaoRegistro.TYPE_DATABASE, linha);
            }
            else
            {
                repositorio.SetarValor(eLocalizacaoRegistro.TYPE_DATABASE, linha, "Entradas", ht);
            }
            repositorio.CurrentDynamicLibrary = library;
        }

        /// <summary>
        /// Swaps the Order values of the two entries found by a full scan. If either is missing, or
        /// both ids are the same (the else-if never sets the second), nothing changes.
        /// </summary>
        public void ReordenarEntradas(string idEntr1, string idEntr2)
        {
            EntradaIndexador indexador = null;
            EntradaIndexador indexador2 = null;
            foreach (EntradaIndexador temp in this.Entradas.Values)
            {
                if (Str.Compara(temp.ID, idEntr1))
                {
                    indexador = temp;
                }
                else if (Str.Compara(temp.ID, idEntr2))
                {
                    indexador2 = temp;
                }
            }
            if ((indexador != null) && (indexador2 != null))
            {
                int order = indexador.Order;
                indexador.Order = indexador2.Order;
                indexador2.Order = order;
            }
        }
        
        /// <summary>
        /// Null for a null, empty or unknown id, and also for entries of the main index, whose
        /// IDBiblioteca is null.
        /// </summary>
        public string ObterIdBiblioteca(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            EntradaIndexador indexador = this.Entradas[id];
            if (indexador == null)
            {
                return null;
            }
            return indexador.IDBiblioteca;
        }

        /// <summary>
        /// Id of the hidden library entry: "bibliotecas" for a null or empty library id, and
        /// "bibliotecas_X" for library "X".
        /// </summary>
        private string ObterIdEntradaBibliotecas(string idBiblioteca)
        {
            if (string.IsNullOrEmpty(idBiblioteca))
            {
                return "bibliotecas";
            }
            return ("bibliotecas_" + idBiblioteca);
        }

        /// <summary>
        /// Returns the first element of the id's path, its top-level ancestor; for C under B under
        /// A it is "A". A null, empty or unknown id gives null.
        /// </summary>
        public string ObterIdGrupoRaiz(string id)
        {
            if (id == null)
            {
                return null;
            }
            if (id.Length == 0)
            {
                return null;
            }
            string[] caminho = this.ObterCaminho(id);
            if (caminho == null)
            {
                return null;
            }
            if (caminho.Length == 0)
            {
                return null;
            }
            return caminho[0];
        }

        /// <summary>
        /// Display name of the top-level ancestor as the explorer control knows it; null when there
        /// is no ancestor or no explorer item.
        /// </summary>
        public string ObterNomeGrupoRaiz(string id)
        {
            id = this.ObterIdGrupoRaiz(id);
            if (id == null)
            {
                return null;
            }
            ItemExplorador item = ExploradorCtrl.GetExploradorCtrl().GetItem(id);
            if (item == null)
            {
                return null;
            }
            return item.Nome;
        }

        // Properties
        public static Indexador Instance
        {
            get
            {
                return m_instance;
            }
        }

        /// <summary>
        /// Computed on the first read and kept, so later changes to the folder are not seen; the
        /// methods here that need the list call ObterArquivosBibliotecasExtras directly instead.
        /// </summary>
        public string[] ArquivosBibliotecasExtras
        {
            get
            {
                if (this._arquivosBibliotecasExtras == null)
                {
                    this._arquivosBibliotecasExtras = this.ObterArquivosBibliotecasExtras();
                }
                return this._arquivosBibliotecasExtras;
            }
        }

        public string ArquivoInicializacaoAnterior
        {
            get
            {
                return this._arquivoInicializacaoAnterior;
            }
            set
            {
                this._arquivoInicializacaoAnterior = value;
            }
        }

        /// <summary>
        /// Computed on the first read and kept; null when there are no extra library files.
        /// </summary>
        public string[] BibliotecasDesativadas
        {
            get
            {
                if (this._bibliotecasDesativadas == null)
                {
                    this._bibliotecasDesativadas = this.ObterArquivosBibliotecasExtrasDesabilitados();
                }
                return this._bibliotecasDesativadas;
            }
        }

        /// <summary>
        /// Live list: Iniciar clears it, IniciarBibliotecaDinamica adds to it, and Reindexar
        /// replays it.
        /// </summary>
        public List<string> BibliotecasInicializacaoAnterior
        {
            get
            {
                return this._bibliotecasInicializacaoAnterior;
            }
        }

        /// <summary>
        /// Live cache: callers that add or remove items change what ObterCaminho returns.
        /// </summary>
        public Dictionary<string, string[]> Caminhos
        {
            get
            {
                return this._caminhos;
            }
        }

        /// <summary>
        /// Reindexar sets this to false at its start and to true at its end.
        /// </summary>
        public bool CargaConcluida
        {
            get
            {
                return this._cargaConcluida;
            }
            set
            {
                this._cargaConcluida = true;
            }
        }

        /// <summary>
        /// The live index itself; callers that change it directly bypass the ordering and
        /// serialization done by AdicionarEntrada and RemoverEntrada.
        /// </summary>
        public Entradas Entradas
        {
            get
            {
                return this._entradas;
            }
        }

        /// <summary>
        /// Live depth cache; ObterProfundidade reads and fills it, and Reindexar clears it.
        /// </summary>
        public Dictionary<string, int> Profundidades
        {
            get
            {
                return this._profundidades;
            }
        }
    }
}
