/*
 * A single shared instance owns the root of the extension tree and the collection of loaded
 * add-ins. The CarregarAddIns overloads build collections through the pooled AddInColecaoFactory
 * from a folder or a hashtable, and can also add "~" subfolders. They merge the result, then prune
 * every extension that its filter, its "Carregar" child or its plugin marks as not loadable. Path
 * lookups and codon execution go through ExtensaoProvedor with no add-in. Each manifest's MD5 is
 * recorded in the repository under its path relative to the add-in folder.
 */
using System;
using SymeZa.AddIns.GUI;
using SymeZa.AddIns.Codons;
using SymeZa.AddIns.Filtros;
using SymeZa.VSA;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using SymeZa.Repositorio;
using SymeZa.MD5;
using SymeZa.Comando;

namespace SymeZa.AddIns
{
    public class GestorAddIns
    {
        private const string REGISTRO = "Registro";
        private const string DISTRIBUICAO = "Distribuicao";

        private static GestorAddIns m_gestorAddIns;
        private Extensao m_root;
        private AddInColecao m_addins;
        private string m_distribuicao;

        private GestorAddIns()
        {
        }

        /// <summary>
        /// Lazily created and not synchronized; the first call also registers the instance among
        /// the VSA runtime objects under "GestorAddIns".
        /// </summary>
        public static GestorAddIns GetGestorAddIns()
        {
            if (m_gestorAddIns == null)
            {
                m_gestorAddIns = new GestorAddIns();
                VSARuntime.GetRuntime().Objetos.Add(new SymeZa.VSA.Objetos.ObjetoComInstancia("GestorAddIns", m_gestorAddIns));
            }

            return m_gestorAddIns;
        }

        internal Extensao Root
        {
            get
            {
                if (m_root == null)
                {
                    // The root gets an empty id, so it adds no segment to CaminhoCompleto paths.
                    m_root = new Extensao("");
                }
                return m_root;
            }
        }

        /// <summary>
        /// Read from the VSA runtime on every access; null when the object is absent or not a
        /// string.
        /// </summary>
        private string PastaAddIns
        {
            get
            {
                return VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaAddIns") as string;
            }
        }

        private string PastaAddInsSistema
        {
            get
            {
                return VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaAddInsSistema") as string;
            }
        }

        private string Distribuicao
        {
            get
            {
                // HKLM is tried before HKCU; once found the value is cached, but while neither
                // holds it the repository is queried again on each read.
                if (m_distribuicao == null)
                {
                    object valor = SymeZa.Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.HKLM, REGISTRO, DISTRIBUICAO);
                    if (valor == null)
                    {
                        valor = SymeZa.Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.HKCU, REGISTRO, DISTRIBUICAO);
                    }
                    if (valor != null)
                    {
                        m_distribuicao = valor.ToString();
                    }
                }
                return m_distribuicao;
            }
        }

        public void CarregarAddIns(string pasta)
        {
            if (m_addins == null)
            {
                m_addins = new AddInColecao();
            }
            AddInColecaoFactory factory = FactoryPool.ObterFactory(typeof(AddInColecaoFactory)) as AddInColecaoFactory;
            AddInColecao colecao = factory.Fabricar(pasta);

            m_addins.Add(colecao);
            // Pruning runs over the whole tree after every load, so earlier add-ins are checked
            // again too.
            RemoverExtensoesNaoCarregaveis(Root);
        }

        public void CarregarAddIns(string pasta, Hashtable hash)
        {
            if (m_addins == null)
            {
                m_addins = new AddInColecao();
            }
            AddInColecaoFactory factory = FactoryPool.ObterFactory(typeof(AddInColecaoFactory)) as AddInColecaoFactory;
            AddInColecao colecao = factory.Fabricar(pasta, hash);

            m_addins.Add(colecao);
            RemoverExtensoesNaoCarregaveis(Root);
        }

        public void CarregarAddIns(Hashtable hash)
        {
            CarregarAddIns(hash, false, true);
        }

        public void CarregarAddIns(Hashtable hash, bool sistema)
        {
            CarregarAddIns(hash, sistema, true);
        }

        /// <summary>
        /// sistema selects the two-argument Fabricar overload. pastasTIL adds the add-ins of "~"
        /// folders into the same collection before it is merged.
        /// </summary>
        public void CarregarAddIns(Hashtable hash, bool sistema, bool pastasTIL)
        {
            if (m_addins == null)
            {
                m_addins = new AddInColecao();
            }

            AddInColecao colecao = null;
                
            if(sistema)
            {
                colecao = (FactoryPool.ObterFactory(typeof(AddInColecaoFactory)) as AddInColecaoFactory).Fabricar(hash, sistema);
            }
            else
            {
                colecao = (FactoryPool.ObterFactory(typeof(AddInColecaoFactory)) as AddInColecaoFactory).Fabricar(hash);
            }

            if (pastasTIL)
            {
                CarregarAddInsTIL(colecao,sistema);
            }

            m_addins.Add(colecao);
            RemoverExtensoesNaoCarregaveis(Root);
        }

        /// <summary>
        /// The user folder is always scanned; the system folder is scanned only when sistema is
        /// true.
        /// </summary>
        private void CarregarAddInsTIL(AddInColecao colecao, bool sistema)
        {
            CarregarAddInsTIL(colecao, PastaAddIns);
            if (sistema)
            {
                CarregarAddInsTIL(colecao, PastaAddInsSistema);
            }
        }

        private void CarregarAddInsTIL(AddInColecao colecao, string dirPai)
        {
            // AllDirectories with "~*" matches folders at any depth whose name starts with "~",
            // such as AddIns/X/~teste; Directory.GetDirectories throws when dirPai is null or
            // missing.
            string[] pastas = Directory.GetDirectories(dirPai,"~*",SearchOption.AllDirectories);
            foreach (string pasta in pastas)
            {
                colecao.Add((FactoryPool.ObterFactory(typeof(AddInColecaoFactory)) as AddInColecaoFactory).Fabricar(pasta, true));
            }
        }
            
        public string[] ListarLinks()
        {
            // Sized from the Links count taken before the loop, giving one formatted line per
            // entry.
            string[] links = new string[AssemblyBoxColecao.Links.Count];

            int i = 0;
            foreach (DictionaryEntry entry in AssemblyBoxColecao.Links)
            {
                links[i] = String.Format("Codon = {0:-25} Assembly = {1}", entry.Key, entry.Value);
                i++;
            }
            return links;
        }

        public object ExecutarCodon(string caminhoComando)
        {
            return ExecutarCodon(caminhoComando, false);
        }

        /// <summary>
        /// Returns null when the path does not resolve, when there is no usable codon, or when the
        /// codon is not a ComandoAbstrato; otherwise returns what Executa gives with null
        /// arguments.
        /// </summary>
        public object ExecutarCodon(string caminhoComando, bool forcarProver)
        {
            ComandoAbstrato comando = CarregarCodon(caminhoComando, forcarProver) as ComandoAbstrato;
            if (comando == null)
            {
                return null;
            }

            return comando.Executa((object[])null);
        }

        public ICodon CarregarCodon(string caminho)
        {
            return CarregarCodon(caminho, false);
        }

        public ICodon CarregarCodon(string caminho, bool forcarProver)
        {
            // With forcarProver true, missing segments are created as plain Extensao nodes in the
            // shared tree, with no add-in registered.
            ExtensaoProvedor provedor = new ExtensaoProvedor(null, Root,forcarProver);
            Extensao extensao = provedor.Prover(caminho);
            return CarregarCodon(extensao);
        }

        public ICodon CarregarCodon(Extensao extensao)
        {
            if (extensao == null)
            {
                return null;
            }

            if (extensao.CodonBox == null)
            {
                return null;
            }

            // The box is started before the corruption check, so a box that fails while starting
            // is reported as null, not as a codon.
            if (!extensao.CodonBox.EstaIniciado)
            {
                extensao.CodonBox.Iniciar();
            }
            if (extensao.CodonBox.EstaCorrompido)
            {
                return null;
            }
            return extensao.CodonBox.Codon;
        }

        public void SetarAddins()
        {
            // Requires an earlier CarregarAddIns call, which is what creates m_addins.
            foreach (AddIn addIn in m_addins.Values)
            {
                SetarAddin(addIn);
            }
        }

        private void SetarAddin(AddIn addin)
        {
            if (System.IO.File.Exists(addin.Arquivo))
            {
                // A manifest path that contains "System" anywhere after its first character is
                // stored under HKLM, any other path under HKCU; the key is the relative path and
                // the value is the file's MD5. Manifests whose file no longer exists are skipped.
                if (addin.Arquivo.IndexOf("System") > 0)
                {
                    SymeZa.Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.HKLM, "AddIns", ObterCaminhoRelativo(addin), SymeZa.MD5.MD5.CalcularMD5(addin.Arquivo));
                }
                else
                {
                    SymeZa.Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.HKCU, "AddIns", ObterCaminhoRelativo(addin), SymeZa.MD5.MD5.CalcularMD5(addin.Arquivo));
                }
            }
        }

        public Hashtable ObterHashtableAddins(bool sistema)
        {
            if (sistema)
            {
                return SymeZa.Repositorio.Repositorio.GetRepositorio().ObterListaRegistros(eLocalizacaoRegistro.HKLM, "AddIns");
            }
            return SymeZa.Repositorio.Repositorio.GetRepositorio().ObterListaRegistros(eLocalizacaoRegistro.HKCU, "AddIns");
        }

        public Extensao ProverExtensao(string caminho)
        {
            return ProverExtensao(caminho, false);
        }

        public Extensao ProverExtensao(string caminho, bool forcarProver)
        {
            ExtensaoProvedor provedor = new ExtensaoProvedor(null, Root, forcarProver);
            return provedor.Prover(caminho);
        }

        public bool ExisteExtensao(string caminho)
        {
            return ProverExtensao(caminho) == null ? false : true;
        }

        public void MostrarTreeViewExtensoes()
        {
            new FormArvoreExtensoes().ShowDialog();
        }

        private string ObterCaminhoRelativo(AddIn addin)
        {
            if (addin.Arquivo != null)
            {
                string pastaAddIns = null;
                // A path containing "Program" is taken as relative to PastaAddIns, any other path
                // as relative to PastaAddInsSistema. The folder plus one separator character is
                // stripped: folder "C:\Program Files\App\AddIns" and file "C:\Program
                // Files\App\AddIns\X\x.addin" give "X\x.addin". The file must lie under the chosen
                // folder, or string.Remove throws.
                if (addin.Arquivo.IndexOf("Program") > 0)
                {
                    pastaAddIns = PastaAddIns;
                }
                else
                {
                    pastaAddIns = PastaAddInsSistema;
                }
                return addin.Arquivo.Remove(0, pastaAddIns.Length + 1);
            }
            return null;
        }

        public void RemoverIndexadorAddins()
        {
            RemoverIndexadorAddins(false);
        }

        public void RemoverIndexadorAddins(bool sistema)
        {
            if (sistema)
            {
                SymeZa.Repositorio.Repositorio.GetRepositorio().DestruirBanco(eLocalizacaoRegistro.HKLM, "Addins");
            }
            else
            {
                SymeZa.Repositorio.Repositorio.GetRepositorio().DestruirBanco(eLocalizacaoRegistro.HKCU, "Addins");
            }
        }

        /// <summary>
        /// Funcao recursiva para remover as extensoes nao carregaveis 
        /// </summary>
        /// <param name="extensao"></param>
        private void RemoverExtensoesNaoCarregaveis(Extensao extensao)
        {
            // Root and detached nodes are never removed because they have no parent; recursion
            // stops at a removed node, so its subtree is not visited.
            if (extensao == null)
                return;

            bool removeu = false;

            Object obj = true;
            // verifica se o filtro esta valido
            if (!String.IsNullOrEmpty(extensao.Filtro))
            {
                // A filter takes precedence; a "Carregar" child is consulted only when Filtro is
                // empty.
                obj = GestorFiltros.GetGestorFiltros().VerificarFiltro(extensao.Filtro);
            }
            else if (extensao.Filhos != null)
            {
                // ou se ele tem o filho carregar que executaremos
                if (extensao.Filhos["Carregar"] != null)
                {
                    // e este e um link
                    if (extensao.Filhos["carregar"] is Link)
                    {
                        // caso seja este o comportamento executa o codon que esta designado no atributo caminho
                        obj = GestorAddIns.GetGestorAddIns().ExecutarCodon(((Link)extensao.Filhos["carregar"]).Caminho);
                    }
                    else
                    {
                        // caso o comportamento nao seja esse executa o codon no comportamento padrao
                        obj = GestorAddIns.GetGestorAddIns().ExecutarCodon(extensao.Filhos["carregar"].CaminhoCompleto);
                    }
                }
            }

            // caso o valor acima seja booleano interpreta o mesmo, 
            // se ele for falso remove a extensao
            if (obj is bool)
            {
                // Only a bool result can remove a node; a null or non-bool result from the codon
                // leaves it in place. A true result is still overridden by a disabled plugin.
                bool carregar = (bool)obj;
                if (carregar)
                {
                    if (!String.IsNullOrEmpty(extensao.Plugin))
                    {
                        carregar = Symeza.Plugins.PluginsManager.GetInstance().PluginIsEnabled(extensao.Plugin);
                    }

                }

                if (!carregar && extensao.Parent != null && extensao.Parent.Filhos != null)
                {
                    extensao.Parent.Filhos.Remove(extensao);
                    removeu = true;
                }
            }

            // caso nao tenha removido repete a passada para os filhos da extensao
            if (extensao.Filhos != null && !removeu)
            {
                // Walks children from last to first, so a child removed during the walk does not
                // shift the indexes still to be visited.
                for (int i = extensao.Filhos.Count - 1; i >= 0; i--)
                {
                    RemoverExtensoesNaoCarregaveis(extensao.Filhos[i]);
                }
            }
        }

        public void SelecionarRecursosSistema()
        {

        }

        public bool FiltroEstaAtivo(string filtro)
        {
            return GestorFiltros.GetGestorFiltros().VerificarFiltro(filtro);
        }
    }
}
namespace SymeZa.AddIns.Filtros.Frontend
{
    /// <summary>
    /// A DataGridView checkbox column tagged with a Distribuicoes value, Nenhuma by default;
    /// base(false) makes the checkbox two-state.
    /// </summary>
    public class DataGridViewColumnDistribuicao : DataGridViewCheckBoxColumn
    {
        Distribuicoes m_distribuicao;

        public Distribuicoes Distribuicao
        {
            get
            {
                return m_distribuicao;
            }
            set
            {
                m_distribuicao = value;
            }
        }

        public DataGridViewColumnDistribuicao()
            : this(Distribuicoes.Nenhuma)
        {

        }

        public DataGridViewColumnDistribuicao(Distribuicoes distribuicao)
            : base(false)
        {
            Distribuicao = distribuicao;
        }
    }
}
