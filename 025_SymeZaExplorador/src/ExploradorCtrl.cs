using System;
using System.Collections.Generic;
using System.IO;
using SymeZa.Explorador.FromTo;
using SymeZa.VSA;
using SymeZa.XML;
using Symeza.DynamicLibraries;

namespace SymeZa.Explorador
{
    /// <summary>
    /// O explorador de bibliotecas: indexa a biblioteca padrão (o arquivo que ComandoIniciarExplorador
    /// dá, em PastaDaBiblioteca) e as bibliotecas dinâmicas ativas, e monta a árvore de itens de
    /// cada uma a partir do seu arquivo raiz. Os itens são achados pelo ID.
    /// </summary>
    public class ExploradorCtrl
    {
        private static readonly ExploradorCtrl m_instance = new ExploradorCtrl();

        private readonly Dictionary<string, ItemExplorador> m_itens =
            new Dictionary<string, ItemExplorador>(StringComparer.InvariantCultureIgnoreCase);

        private BibliotecaColecao m_bibliotecas = new BibliotecaColecao();
        private CarregarBibliotecasDinamicasArgs m_argsBibliotecas;

        private ExploradorCtrl()
        {
        }

        public static ExploradorCtrl Instance
        {
            get { return m_instance; }
        }

        public static ExploradorCtrl GetExploradorCtrl()
        {
            return m_instance;
        }

        /// <summary>
        /// A pasta da biblioteca padrão, onde está o seu arquivo raiz.
        /// </summary>
        public string PastaDaBiblioteca { get; set; }

        /// <summary>
        /// O arquivo raiz (.group) da biblioteca padrão.
        /// </summary>
        public string Arquivo { get; private set; }

        public Indexador Indexador
        {
            get { return Indexador.Instance; }
        }

        /// <summary>
        /// A biblioteca padrão, primeiro, e as bibliotecas dinâmicas.
        /// </summary>
        public BibliotecaColecao Bibliotecas
        {
            get { return m_bibliotecas; }
        }

        public Biblioteca BibliotecaPadrao
        {
            get { return m_bibliotecas[0]; }
        }

        /// <summary>
        /// Indexa a biblioteca do arquivo e as bibliotecas dinâmicas ativas (o arquivo
        /// args.NomeArquivoBiblioteca na pasta args.CaminhoPastaBiblioteca da pasta do sistema de
        /// cada uma) e monta as árvores.
        /// </summary>
        public void Iniciar(string arquivo, CarregarBibliotecasDinamicasArgs args)
        {
            Arquivo = arquivo;
            m_argsBibliotecas = args;
            m_bibliotecas = new BibliotecaColecao();
            m_itens.Clear();
            m_bibliotecas.Add(new Biblioteca
            {
                Id = Path.GetFileNameWithoutExtension(arquivo),
                Nome = Path.GetFileNameWithoutExtension(arquivo),
                Padrao = true,
                CaminhoArquivo = arquivo,
                CaminhoPasta = PastaDaBiblioteca
            });
            foreach (Library library in LibraryManager.GetInstance().ActiveLibraries)
            {
                string pastaSistema = library.ObterInstanciaObjeto("PastaSistema") as string;
                if (string.IsNullOrEmpty(pastaSistema) || args == null)
                {
                    continue;
                }
                string pasta = Path.GetFullPath(Path.Combine(pastaSistema, VSARuntime.GetRuntime().ProcessarVariaveisVSA(args.CaminhoPastaBiblioteca ?? "")));
                string arquivoBiblioteca = Path.Combine(pasta, args.NomeArquivoBiblioteca ?? "");
                if (File.Exists(arquivoBiblioteca))
                {
                    m_bibliotecas.Add(new Biblioteca
                    {
                        Id = library.Id,
                        Nome = library.Id,
                        CaminhoArquivo = arquivoBiblioteca,
                        CaminhoPasta = pasta
                    });
                }
            }

            Indexador.Iniciar(arquivo);
            foreach (Biblioteca biblioteca in m_bibliotecas)
            {
                if (!biblioteca.Padrao)
                {
                    Indexador.IniciarBibliotecaDinamica(biblioteca);
                }
            }
            // The search cache waits for this before it reads the index.
            Indexador.CargaConcluida = true;
            MontarArvores();
        }

        /// <summary>
        /// Depois de uma mudança nos arquivos: esquece os nodos guardados, indexa as bibliotecas de
        /// novo, sem perguntar as versões, e monta as árvores outra vez.
        /// </summary>
        public void Resetar()
        {
            if (Arquivo == null)
            {
                return;
            }
            ServicoPegaNodo.GetServicoPegaNodo().Resetar();
            BufferXML.Instance.Limpar();
            Indexador.Reindexar(true);
            MontarArvores();
        }

        /// <summary>
        /// Registra um item carregado na árvore; o primeiro item de um ID fica.
        /// </summary>
        public void AlimentarListas(string caminho, ItemExplorador item)
        {
            if (item == null || string.IsNullOrEmpty(item.Id) || m_itens.ContainsKey(item.Id))
            {
                return;
            }
            m_itens.Add(item.Id, item);
        }

        public ItemExplorador GetItem(string id)
        {
            ItemExplorador item;
            return id != null && m_itens.TryGetValue(id, out item) ? item : null;
        }

        /// <summary>
        /// O caminho do grupo, terminado por separador: com pastas, a pasta no disco onde estão os
        /// arquivos dos seus itens (a da biblioteca e os diretórios dos grupos até ele); sem, os
        /// nomes dos grupos da raiz até ele.
        /// </summary>
        public string GetCaminhoCompleto(GrupoExp grupo, bool pastas)
        {
            if (grupo == null)
            {
                return string.Empty;
            }
            string caminho = GetCaminhoCompleto(grupo.Pai, pastas);
            if (!pastas)
            {
                return caminho + grupo.Nome + @"\";
            }
            if (grupo.Pai == null)
            {
                Biblioteca biblioteca = ObterBibliotecaOuPadrao(grupo.Id);
                caminho = biblioteca.Padrao ? PastaDaBiblioteca : biblioteca.CaminhoPasta;
            }
            return Path.Combine(caminho, grupo.Diretorio ?? "").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// A biblioteca dinâmica do item; nula para um item da biblioteca padrão.
        /// </summary>
        public Biblioteca ObterBiblioteca(string id)
        {
            return m_bibliotecas[Indexador.ObterIdBiblioteca(id)];
        }

        /// <summary>
        /// A biblioteca em cuja pasta o arquivo está.
        /// </summary>
        public Biblioteca ObterBiblioteca(FileInfo arquivo)
        {
            foreach (Biblioteca biblioteca in m_bibliotecas)
            {
                string pasta = Path.GetFullPath(biblioteca.CaminhoPasta).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (arquivo.FullName.StartsWith(pasta, StringComparison.InvariantCultureIgnoreCase))
                {
                    return biblioteca;
                }
            }
            return null;
        }

        public Biblioteca ObterBibliotecaOuPadrao(string idBiblioteca)
        {
            return m_bibliotecas[idBiblioteca] ?? BibliotecaPadrao;
        }

        /// <summary>
        /// O objeto VSA para o item: o da sua biblioteca dinâmica ou, na padrão, o do runtime.
        /// </summary>
        public object ObterInstanciaObjetoVsaItem(string idObjeto, string idItem)
        {
            Library library = LibraryManager.GetInstance().ActiveLibraries[Indexador.ObterIdBiblioteca(idItem)];
            if (library != null)
            {
                return library.ObterInstanciaObjeto(idObjeto);
            }
            return VSARuntime.GetRuntime().ObterInstanciaObjeto(idObjeto);
        }

        /// <summary>
        /// As entradas do índice abaixo do grupo e de cada grupo dentro dele, pelo ID do grupo, na
        /// ordem dos arquivos.
        /// </summary>
        public Dictionary<string, List<EntradaIndexador>> ObterEstruturaSimples(GrupoExp grupo)
        {
            Dictionary<string, List<EntradaIndexador>> estrutura = new Dictionary<string, List<EntradaIndexador>>(StringComparer.InvariantCultureIgnoreCase);
            string idBiblioteca = grupo.Pai != null ? Indexador.ObterIdBiblioteca(grupo.Id)
                : ObterBibliotecaOuPadrao(grupo.Id).Padrao ? null : grupo.Id;
            ObterEstruturaSimples(grupo.Id, grupo.Pai == null, idBiblioteca, estrutura);
            return estrutura;
        }

        private void ObterEstruturaSimples(string idGrupo, bool raiz, string idBiblioteca, Dictionary<string, List<EntradaIndexador>> estrutura)
        {
            List<EntradaIndexador> filhos = new List<EntradaIndexador>();
            foreach (EntradaIndexador entrada in Indexador.Entradas.Values)
            {
                // The lines of a library (its root's items) have no parent in the index.
                bool filho = raiz
                    ? entrada.IDParent == null && entrada.Tipo != eTipoEntrada.GrupoOculto && entrada.IDBiblioteca == idBiblioteca
                    : Str.Compara(entrada.IDParent, idGrupo);
                if (filho)
                {
                    filhos.Add(entrada);
                }
            }
            filhos.Sort((a, b) => a.Order.CompareTo(b.Order));
            estrutura[idGrupo] = filhos;
            foreach (EntradaIndexador entrada in filhos)
            {
                if (entrada.EhGrupo)
                {
                    ObterEstruturaSimples(entrada.ID, false, idBiblioteca, estrutura);
                }
            }
        }

        public string PegaDescricao(string id)
        {
            EntradaIndexador entrada = Indexador.GetItem(id);
            Nodo nodo = entrada == null ? null : ServicoPegaNodo.GetServicoPegaNodo().PegaNodoCadastroPeloID(id);
            return nodo == null ? null : ItemExplorador.PegaDescricao(nodo, entrada.EhGrupo);
        }

        /// <summary>
        /// Se o item é um grupo raiz: um grupo do primeiro nível de uma biblioteca (uma linha).
        /// </summary>
        public bool EhGrupoRaiz(string id)
        {
            EntradaIndexador entrada = Indexador.GetItem(id);
            return entrada != null && entrada.EhGrupo && entrada.IDParent == null;
        }

        /// <summary>
        /// O texto de inserção da entidade: ITEM com o seu ID, PASTA e ARQUIVO. Com as regras de
        /// substituição ligadas, uma entidade que uma regra substitui dá a entidade nova, e a regra
        /// fica entre as usadas, para o aviso.
        /// </summary>
        public string RequisitarEntidade(string id)
        {
            FromToManager substituicoes = FromToManager.GetInstance();
            FromTo.FromTo regra;
            if (id != null && substituicoes.ProcessFromTo && substituicoes.FromToCollection.TryGetValue(id, out regra))
            {
                substituicoes.UsedFromTo.Add(regra);
                id = regra.ToId;
            }
            EntradaIndexador entrada = Indexador.GetItem(id);
            if (entrada == null || entrada.EhGrupo || entrada.Arquivo == null)
            {
                return null;
            }
            Nodo item = new Nodo("ITEM", string.Empty);
            item.Filhos.Add(new Nodo("ID", entrada.ID));
            item.Filhos.Add(new Nodo("PASTA", Path.GetDirectoryName(entrada.Arquivo)));
            item.Filhos.Add(new Nodo("ARQUIVO", Path.GetFileName(entrada.Arquivo)));
            Nodo insercao = new Nodo("INSERCAO", string.Empty);
            insercao.Filhos.Add(item);
            return insercao.SalvaStringXML();
        }

        /// <summary>
        /// Monta a árvore de cada biblioteca: a raiz é o grupo do arquivo raiz, com o ID da
        /// biblioteca, que não é uma entrada do índice.
        /// </summary>
        private void MontarArvores()
        {
            m_itens.Clear();
            foreach (Biblioteca biblioteca in m_bibliotecas)
            {
                Nodo raiz = new Nodo("EXPLORERITEM", string.Empty);
                raiz.Atributos.Add(new Atributo("TYPE", "group"));
                raiz.Atributos.Add(new Atributo("ID", biblioteca.Id));
                raiz.Atributos.Add(new Atributo("DEF", Path.GetFileName(biblioteca.CaminhoArquivo)));
                if (!biblioteca.Padrao)
                {
                    raiz.Atributos.Add(new Atributo("libraryId", biblioteca.Id));
                }
                biblioteca.Raiz = new GrupoExp(raiz, null);
            }
        }
    }
}
