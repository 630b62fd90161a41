/*
 * Runs a synchronous update: authenticate, get the list of package servers, download each server's
 * package list, download the packages, compare every listed file by MD5 against the destination
 * and temp folders, then download or copy the missing files into a temp folder. The temp folder is
 * named from InformacoesZentato's IdBiblioteca. If every file arrived, the files go to the
 * encryption and version helpers. The public Iniciar runs all stages on the caller's thread and
 * calls Application.DoEvents between steps, so Cancelar or Finalizar, invoked while messages are
 * pumped, can set m_cancelar mid-run. One Downloader and the shared Copiador report back through
 * the handlers at the end, and m_etapaDownload decides which public event each report becomes.
 * Progress is kept in an XML node of outdated files whose baixado flags are set as files finish.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using SymeZa.XML;
using System.IO;
using Zentato.Safety.IO;
using MelreNia.Backend.Helpers;

namespace MelreNia
{
    #region Usings

    using MelreNia.WSMelreNia;
    using SymeZa.MD5;
    using System.Net;

    #endregion Usings

    /// <summary>
    /// Representa o corpo do atualizador.
    /// </summary>
    public class Atualizador
    {
        #region Definições de eventos

        /// <summary>
        /// Evento chamado quando a atualização for concluída ou cancelada pelo usuário.
        /// </summary>
        /// <param name="arquivosBaixados">Quantidade de arquivos baixados.</param>
        /// <param name="totalArquivos">Total de arquivos da lista.</param>
        /// <param name="totalBytes">Total de bytes recebidos.</param>
        /// <param name="reiniciarSymeza">Informa se o Symeza deve ser reiniciado depois da atualização.</param>
        public event ConcluirAtualizacaoHandler AoConcluirAtualizacao;

        /// <summary>
        /// Evento chamado quando a atualização for cancelada pelo usuário.
        /// </summary>
        public event CancelarDownloadHandler AoCancelar;

        /// <summary>
        /// Evento chamado quando a autenticação for falha.
        /// </summary>
        /// <param name="resposta">Motivo do erro.</param>
        public event FalharAutenticacaoHandler AoFalharAutenticacao;

        /// <summary>
        /// Evento chamado quando inicia o download de um arquivo da lista de arquivos desatualizados.
        /// </summary>
        /// <param name="itemDownloader">Item baixado.</param>
        public event IniciarDownloadArquivoHandler AoIniciarDownloadArquivo;
        /// <summary>
        /// Evento chamado quando termina o download de um arquivo da lista de arquivos desatualizados.
        /// </summary>
        /// <param name="itemDownloader">Item baixado.</param>
        public event ConcluirDownloadArquivoHandler AoConcluirDownloadArquivo;
        /// <summary>
        /// Evento chamado a cada vez que pode haver tranferências de dados.
        /// </summary>
        /// <param name="itemDownloader">Item sendo transferido.</param>
        /// <param name="bytesBaixados">Bytes baixados.</param>
        /// <param name="bytesTotal">Total de bytes a serem baixados.</param>
        public event TransferirDadosHandler AoTransferirDados;
        /// <summary>
        /// Evento chamado quando o pacote for carregado com sucesso.
        /// </summary>
        /// <param name="pacote">Pacote dados carregados.</param>
        public event CarregarPacoteHandler AoCarregarPacote;
        /// <summary>
        /// Evento chamado quando inicia a descompactação de algum arquivo.
        /// </summary>
        /// <param name="itemDownloader">Arquivo baixado e que será descompactado.</param>
        public event DescompactarArquivoHandler AoIniciarDescompactacaoArquivo;
        /// <summary>
        /// Evento chamado quando falha a descompactação de algum arquivo.
        /// </summary>
        /// <param name="itemDownloader">Arquivo baixado e que não foi descompactado.</param>
        public event DescompactarArquivoHandler AoFalharDescompactacaoArquivo;
        /// <summary>
        /// Evento chamado quando termina a descompactação de algum arquivo.
        /// </summary>
        /// <param name="itemDownloader">Arquivo baixado e que descompactado.</param>
        public event DescompactarArquivoHandler AoConcluirDescompactacaoArquivo;
        /// <summary>
        /// Evento chamado quando inicia a conexão com o WebService.
        /// </summary>
        public event EventHandler AoIniciarConexao;
        /// <summary>
        /// Evento chamado quando a conexão com o WebService é concluída.
        /// </summary>
        public event EventHandler AoConcluirConexao;
        /// <summary>
        /// Evento chamado quando inicia a autenticação do usuário.
        /// </summary>
        public event EventHandler AoIniciarAutenticacao;
        /// <summary>
        /// Evento chamado quando o usuário é autenticado.
        /// </summary>
        public event EventHandler AoConcluirAutenticacao;
        /// <summary>
        /// Evento chamado quando inicia o download da lista de pacotes.
        /// </summary>
        public event EventHandler AoIniciarDownloadListaPacotes;
        /// <summary>
        /// Evento chamado quando conclui o download da lista de pacotes.
        /// </summary>
        public event EventHandler AoConcluirDownloadListaPacotes;
        /// <summary>
        /// Evento chamado quando falha o download da lista de pacotes.
        /// </summary>
        public event FalharDownloadHandler AoFalharDownloadListaPacotes;
        /// <summary>
        /// Evento chamado quando inicia o download dos pacotes.
        /// </summary>
        public event EventHandler AoIniciarDownloadPacotes;
        /// <summary>
        /// Evento chamado quando conclui o download dos pacotes.
        /// </summary>
        public event ConcluirDownloadPacotesHandler AoConcluirDownloadPacotes;
        /// <summary>
        /// Evento chamado quando falha o download de um pacote.
        /// </summary>
        public event FalharDownloadHandler AoFalharDownloadPacote;
        /// <summary>
        /// Evento chamado quando inicia a montagem da lista de arquivos desatualizados.
        /// </summary>
        public event EventHandler AoIniciarMontangemListaArquivosDesatualizados;
        /// <summary>
        /// Evento chamado quando conclui a montagem da lista de arquivos desatualizados.
        /// </summary>
        public event ConcluirMontagemListaHandler AoConcluirMontangemListaArquivosDesatualizados;

        /// <summary>
        /// Raised with the full local path of each listed file just before its MD5 comparison
        /// starts.
        /// </summary>
        public event IniciarComparacaoArquivoHandler AoIniciarComparacaoArquivo;
        /// <summary>
        /// Evento chamado quando conclui a comparação de um arquivo.
        /// </summary>
        public event ConcluirComparacaoArquivoHandler AoConcluirComparacaoArquivo;
        /// <summary>
        /// Evento chamado quando inicia o download dos arquivos desatualizados.
        /// </summary>
        public event EventHandler AoIniciarDownloadArquivos;
        /// <summary>
        /// Evento chamado quando conclui o download dos arquivos desatualizados.
        /// </summary>
        public event EventHandler AoConcluirDownloadArquivos;
        /// <summary>
        /// Evento chamado quando falha o download de um arquivo.
        /// </summary>
        public event FalharDownloadHandler AoFalharDownload;
        /// <summary>
        /// Evento chamado quando falha o reaproveitamento de um arquivo.
        /// </summary>
        public event FalhaReaproveitarArquivosHandler AoFalharReaproveitamento;

        /// <summary>
        /// Raised once per package being compared, with the package and the number of file entries
        /// its list holds.
        /// </summary>
        public event IniciarComparacaoPacoteHandler AoIniciarComparacaoPacote;

        /// <summary>
        /// Raised with the "endereco" attribute the web service returns when its component list
        /// reports no system; Iniciar then cancels the run.
        /// </summary>
        public event SistemSemAtualizacaoHandler AoSistemSemAtualizacao;

        #endregion Definições de eventos

        #region Constantes diversas
        /// <summary>
        /// Extension of every compressed file; appended to names for download and stripped off
        /// again when matching finished items, e.g. "a.dll" is fetched as "a.dll.zip".
        /// </summary>
        private const string c_extensaoPadrao = ".zip";
        /// <summary>
        /// Name under PastaTemp where the outdated-file list, with its baixado flags, is saved.
        /// </summary>
        private const string c_listaArquivosDesatualizados = "desatualizados.arquivos";
        /// <summary>
        /// Files fetched from the content server: the first gives the activePackage media ID, the
        /// second is the package list stored under that ID.
        /// </summary>
        private const string c_arquivoConfiguracaoServidorConteudo = "configuration.packages";
        private const string c_arquivoListaEnderecosServidorConteudo = "list.packages";
        #endregion Constantes diversas

        #region Campos privados

        /// <summary>
        /// Current stage; the downloader handlers use it to route start, progress and failure
        /// reports to the matching public events, and only the Arquivos stage surfaces per-file
        /// progress and lets the list be saved.
        /// </summary>
        private eEtapaDownload m_etapaDownload;
        /// <summary>
        /// One entry per package server, filled by PegarListaEnderecos and then used by both the
        /// list download and CarregarPacotes.
        /// </summary>
        private ItemDownloaderColecao m_enderecosPacotes = new ItemDownloaderColecao();
        private bool m_usarServidorLicencas;
        private MelreNia.WSMelreNia.ServicoMelreNia m_servicoUpdate = new MelreNia.WSMelreNia.ServicoMelreNia();
        /// <summary>
        /// Packages parsed from the downloaded package lists, in list order.
        /// </summary>
        private PacoteColecao m_pacotes = new PacoteColecao();
        /// <summary>
        /// Single downloader reused by every stage; its Itens queue is cleared before each stage
        /// fills it.
        /// </summary>
        private Downloader m_downloader = new Downloader();
        /// <summary>
        /// Files known to be in the temp folder: those found there during comparison plus those
        /// marked by AtualizarArquivosDesatualizados.
        /// </summary>
        private int m_arquivosBaixados;
        /// <summary>
        /// Number of entries in the outdated-file list; zero means there was nothing to fetch, and
        /// the run is then not counted as concluded.
        /// </summary>
        private int m_totalArquivos;
        private int m_totalBytesBaixados;
        private string m_usuario = "";
        private string m_senha = "";
        private string m_sistema = "";
        private string m_nomeComputador = "";
        /// <summary>
        /// Set by Finalizar, Cancelar or a missing system; checked between stages and inside loops,
        /// so a run can stop after any DoEvents call.
        /// </summary>
        private bool m_cancelar;
        private bool m_verificarFabrica;
        /// <summary>
        /// Address reported by the web service when there is no system to update; passed to
        /// AoSistemSemAtualizacao.
        /// </summary>
        private string m_enderecoSemSistema = "";
        private bool m_downloadRedeLocal;
        private string m_pastaDestino = "";
        private string m_pastaTemp = "";
        /// <summary>
        /// Root "arquivos" node with one "item" child per file still to deliver; null until the
        /// first comparison pass.
        /// </summary>
        private SymeZa.XML.Nodo m_arquivosDesatualizados;

        #endregion Campos privados

        /// <summary>
        /// Wires the downloader and copier callbacks to the same handlers, so a local-network copy
        /// reports files, completion and failures the way a download does. Copiador is a shared
        /// instance reached through GetCopiador, so each Atualizador created adds its own handlers
        /// to it. The web service proxy comes from the configuration manager.
        /// </summary>
        public Atualizador()
        {
            m_downloader.AoConcluirDownloadArquivo += new ConcluirDownloadArquivoHandler(m_downloader_AoConcluirDownloadArquivo);
            m_downloader.AoConcluirDownload += new ConcluirDownloadHandler(m_downloader_AoConcluirDownload);
            m_downloader.AoTransferirDados += new TransferirDadosHandler(m_downloader_AoTransferirDados);
            m_downloader.AoIniciarDownloadArquivo += new IniciarDownloadArquivoHandler(m_downloader_AoIniciarDownloadArquivo);
            m_downloader.AoFalharDownload += new FalharDownloadHandler(m_downloader_AoFalharDownload);
            m_downloader.AoFalharReaproveitamento += new FalhaReaproveitarArquivosHandler(m_downloader_AoFalharReaproveitamento);
            Copiador.GetCopiador().AoConcluirCopia += new ConcluirDownloadHandler(m_downloader_AoConcluirDownload);
            Copiador.GetCopiador().AoConcluirCopiaArquivo += new ConcluirDownloadArquivoHandler(m_downloader_AoConcluirDownloadArquivo);
            Copiador.GetCopiador().AoFalharCopia += new FalharDownloadHandler(m_downloader_AoFalharDownload);
            Copiador.GetCopiador().AoIniciarCopiaArquivo += new IniciarDownloadArquivoHandler(m_downloader_AoIniciarDownloadArquivo);
            m_servicoUpdate.Proxy = GestorConfiguracoes.GetGestor().GetConfiguracaoProxy();
        }

        /// <summary>
        /// Destination given by the caller. Setting it also derives PastaTemp as the system temp
        /// path plus "pu_" and the library ID, creates that folder and points the downloader there,
        /// so all downloads land in the temp folder, not in the destination.
        /// </summary>
        public string PastaDestino
        {
            get { return m_pastaDestino; }
            private set
            {
                m_pastaDestino = value;
                m_downloader.PastaDestino = PastaTemp = Path.Combine(Path.GetTempPath(), "pu_" + InformacoesZentato.GetInformacoes().IdBiblioteca);
            }
        }

        /// <summary>
        /// Setting this creates the directory; Directory.CreateDirectory does nothing when it
        /// already exists.
        /// </summary>
        public string PastaTemp
        {
            get { return m_pastaTemp; }
            private set
            {
                m_pastaTemp = value;

                Directory.CreateDirectory(m_pastaTemp);
            }
        }

        /// <summary>
        /// Outdated-file list from the last comparison, with each item's baixado flag; null before
        /// MontarListaArquivosDesatualizados runs.
        /// </summary>
        public SymeZa.XML.Nodo ArquivosDesatualizados
        {
            get
            {
                return this.m_arquivosDesatualizados;
            }
        }

        #region Métodos privados
        /// <summary>
        /// Runs the whole update pipeline; each stage runs only if the previous one returned true
        /// and m_cancelar is still false. Counters, queues and the stage are reset first, so a
        /// second call starts clean. Exceptions from authentication pass through to the caller.
        /// </summary>
        private void Iniciar()
        {
            m_pacotes.Clear();
            m_enderecosPacotes.Clear();
            m_downloader.Itens.Clear();
            m_arquivosBaixados = m_totalArquivos = m_totalBytesBaixados = 0;
            m_cancelar = false;
            m_etapaDownload = eEtapaDownload.ListaPacotes;

            // Flag file marking a completed run; deleted at the start so a stale flag can't
            // describe this run. Errors while deleting it are ignored.
            string arqFlag = Path.Combine(PastaTemp, "done");

            try
            {
                if (File.Exists(arqFlag)) File.Delete(arqFlag);
            }
            catch (Exception) { }

            if (!Autenticar()) return;

            // A false result together with an address means the service has no system for this
            // user; the run is marked cancelled, so AoConcluirAtualizacao is not raised.
            if (!PegarListaEnderecos())
            {
                if (!String.IsNullOrEmpty(m_enderecoSemSistema) && AoSistemSemAtualizacao != null)
                    AoSistemSemAtualizacao(m_enderecoSemSistema);
                m_cancelar = true;
                return;
            }

            if (m_cancelar) return;
            if (FazerDownloadListaPacotes())
            {
                // CarregarPacotes returns no result; an unreadable list throws out of here.
                CarregarPacotes();
                if (m_cancelar) return;
                if (FazerDownloadPacotes())
                {
                    if (m_cancelar) return;
                    if (MontarListaArquivosDesatualizados())
                    {
                        // At most three file-download attempts: the first, then two retries after
                        // a five-second pause each, stopping early on success or cancel.
                        int tentativas = 1;
                        bool concluido = FazerDownloadArquivos();

                        while (tentativas < 3 && !concluido && !m_cancelar)
                        {
                            System.Threading.Thread.Sleep(5000);
                            concluido = FazerDownloadArquivos();
                            tentativas++;
                        }
                    }
                }
            }

            if (m_cancelar) return;
            if (AoConcluirAtualizacao != null)
            {
                // Concluded only when the file stage was reached and every listed file arrived.
                // For example, 5 of 5 gives true, while 4 of 5 or 0 of 0 gives false. A false
                // value still raises the event, so the caller learns the counts.
                bool concluido = m_etapaDownload == eEtapaDownload.Arquivos && m_arquivosBaixados == m_totalArquivos && m_totalArquivos != 0;

                if (concluido)
                {
                    // On success the temp files go through EncryptionHelper into the destination
                    // and then through UpdateChangeVersionHelper. The flag file, holding the
                    // application start folder, is written last, so it exists only after both
                    // steps returned.
                    EncryptionHelper encrypt = new EncryptionHelper();
                    encrypt.EncryptFiles(PastaTemp, PastaDestino);

                    UpdateChangeVersionHelper.DownloadNewUpdate(PastaTemp, PastaDestino);

                    File.WriteAllText(arqFlag, Application.StartupPath);
                }

                AoConcluirAtualizacao(m_arquivosBaixados, m_totalArquivos, m_totalBytesBaixados, concluido);
            }
        }

        private string UrlCombine(string parte1, string parte2)
        {
            if (!parte1.EndsWith("/") && !parte2.StartsWith("/")) parte1 += "/";
            return parte1 + parte2;
        }

        /// <summary>
        /// True when caminho, once made absolute and normalized, lies inside pastaBase. The base
        /// gets exactly one trailing separator, so "C:\Temp\pu_12" is not accepted for the base
        /// "C:\Temp\pu_1". ".." segments are resolved before the comparison, which ignores case.
        /// Any exception from path resolution yields false.
        /// </summary>
        private bool CaminhoDentroDaPasta(string pastaBase, string caminho)
        {
            try
            {
                string baseCompleta = Path.GetFullPath(pastaBase).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string caminhoCompleto = Path.GetFullPath(caminho);
                return caminhoCompleto.StartsWith(baseCompleta, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Reverses the characters of texto; used by GerarSenha.
        /// </summary>
        private string Reverse(string texto)
        {
            char[] charArray = texto.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }

        /// <summary>
        /// MD5 of the UTF-8 bytes of text, formatted by BitConverter as uppercase hex pairs joined
        /// by hyphens, not as plain hex.
        /// </summary>
        private string ObterMD5(string text)
        {
            MD5CryptoServiceProvider x = new MD5CryptoServiceProvider();
            byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
            data = x.ComputeHash(data);
            return System.BitConverter.ToString(data);
        }

        /// <summary>
        /// Derives an archive password from a name: lowercase it, reverse it, then hash it. For
        /// "A.dll" the hashed text is "lld.a".
        /// </summary>
        private string GerarSenha(string texto)
        {
            texto = texto.ToLower();

            string senhaInvertida = Reverse(texto);
            return ObterMD5(senhaInvertida);
        }

        /// <summary>
        /// Writes only during the Arquivos stage, so calls from the completion handler while lists
        /// or packages download do nothing.
        /// </summary>
        private void SalvarArquivosDesatualizados()
        {
            if (m_etapaDownload == eEtapaDownload.Arquivos) m_arquivosDesatualizados.SalvaXML(Path.Combine(PastaTemp, c_listaArquivosDesatualizados));
        }

        /// <summary>
        /// Marks the finished item in the outdated list and counts it. The match uses destinoLocal
        /// with "/" turned into "\" and the file name with ".zip" removed: PastaDestino "bin/x" and
        /// "a.dll.zip" match the item with destinoLocal "bin\x" and nome "a.dll". Items not found,
        /// such as list files, change nothing.
        /// </summary>
        private void AtualizarArquivosDesatualizados(ItemDownloader item)
        {
            if (m_arquivosDesatualizados == null) return;

            AtributosColecao atrs = new AtributosColecao();
            atrs.Add(new SymeZa.XML.Atributo("destinoLocal", item.PastaDestino.Replace("/", "\\")));
            atrs.Add(new SymeZa.XML.Atributo("nome", item.NomeArquivo.Replace(c_extensaoPadrao, string.Empty)));
            int pos = m_arquivosDesatualizados.Filhos.AcharNodoPorAtributo(atrs);
            if (pos >= 0)
            {
                m_arquivosBaixados++;
                m_arquivosDesatualizados.Filhos[pos].Atributos["baixado"].Valor = "true";
            }
        }

        /// <summary>
        /// With the license server, the four connection and authentication events are raised in
        /// order without contacting anything, and the result is true. Otherwise the web service
        /// decides.
        /// </summary>
        private bool Autenticar()
        {
            bool retorno = true;

            if (m_usarServidorLicencas)
            {
                if (AoIniciarConexao != null) AoIniciarConexao(this, null);
                if (AoConcluirConexao != null) AoConcluirConexao(this, null);
                if (AoIniciarAutenticacao != null) AoIniciarAutenticacao(this, null);
                if (AoConcluirAutenticacao != null) AoConcluirAutenticacao(this, null);
            }
            else
            {
                retorno = Autenticar_WebService();
            }

            return retorno;
        }

        /// <summary>
        /// Fills m_enderecosPacotes from one of two sources. When useContentServer is "true" (any
        /// case), the configuration file is downloaded from contentServerAddress, and its
        /// activePackage value becomes the media ID of a single server entry pointing at
        /// list.packages. The queue is cleared in finally, so it is empty afterwards even if
        /// Download throws. Otherwise the web service returns an XML list with one child per
        /// server. Returns false when the config download fails or the service reports no system.
        /// </summary>
        private bool PegarListaEnderecos()
        {
            if (AoIniciarDownloadListaPacotes != null) AoIniciarDownloadListaPacotes(this, null);
            bool retorno = true;

            if (String.Compare(GestorConfiguracoes.GetGestor().Configuracoes["useContentServer"], "true", true) == 0)
            {
                string contentServer = GestorConfiguracoes.GetGestor().Configuracoes["contentServerAddress"];

                m_downloader.Itens.Clear();
                m_downloader.Itens.Add(UrlCombine(contentServer, c_arquivoConfiguracaoServidorConteudo));
                try
                {
                    retorno = m_downloader.Download();
                }
                finally
                {
                    m_downloader.Itens.Clear();
                }
                if (!retorno) return false;

                // The config file was saved in the downloader's folder, which is PastaTemp;
                // int.Parse throws if activePackage is not a number.
                SymeZa.XML.Nodo nodoConfig = new SymeZa.XML.Nodo(Path.Combine(m_downloader.PastaDestino, c_arquivoConfiguracaoServidorConteudo));
                string pastaPacote = nodoConfig.Filhos["activePackage"].Valor;

                m_enderecosPacotes.Clear();
                m_enderecosPacotes.Add(new ItemDownloader() { BaseURL = contentServer, MediaID = int.Parse(pastaPacote), PackagesFileName = c_arquivoListaEnderecosServidorConteudo });
            }
            else
            {
                SymeZa.XML.Nodo nodoEnderecos = new SymeZa.XML.Nodo();
                string servidoresPacotes = m_servicoUpdate.PegarListaComponentes(m_usuario, m_verificarFabrica, InformacoesZentato.GetInformacoes().Version);

                nodoEnderecos.AbreStringXML(servidoresPacotes, true);
                // A first child whose value is "0" means no system; its endereco is kept for
                // AoSistemSemAtualizacao.
                if (nodoEnderecos.Filhos[0].Valor == "0")
                {
                    m_enderecoSemSistema = nodoEnderecos.Filhos[0].Atributos["endereco"].Valor;
                    return false;
                }

                for (int i = 0; i < nodoEnderecos.Filhos.Count; i++)
                {
                    ItemDownloader itemDowmloader = MontarItemDownloader(nodoEnderecos.Filhos[i]);
                    m_enderecosPacotes.Add(itemDowmloader);
                }
            }

            return retorno;
        }

        /// <summary>
        /// Calls Validar between the connection events; any exception there is rethrown as a
        /// WebException with the message appended, so it leaves Iniciar. Access is refused when the
        /// answer is not Sucesso, or when factory checking is on and the answer lacks the Fabrica
        /// flag. AoFalharAutenticacao then gets the full answer.
        /// </summary>
        private bool Autenticar_WebService()
        {
            Resposta autorizado = null;

            try
            {
                if (AoIniciarConexao != null) AoIniciarConexao(this, null);
                autorizado = m_servicoUpdate.Validar(m_usuario, m_senha, m_sistema);
                if (AoConcluirConexao != null) AoConcluirConexao(this, null);
            }
            catch (Exception erro)
            {
                // Erro de rede
                throw new WebException("Erro desconhecido ao conectar com o servidor. \r\n" + erro.Message, erro);
            }

            if (AoIniciarAutenticacao != null) AoIniciarAutenticacao(this, null);

            if (autorizado.Valor != eValorRespostaAutenticacao.Sucesso ||
                (m_verificarFabrica && !autorizado.Fabrica))
            {
                if (AoFalharAutenticacao != null)
                {
                    AoFalharAutenticacao(autorizado);
                }
                return false;
            }

            if (AoConcluirAutenticacao != null) AoConcluirAutenticacao(this, null);

            return true;
        }

        private bool FazerDownloadListaPacotes()
        {
            if (m_cancelar) return false;

            m_downloader.Itens.Clear();
            for (int i = 0; i < m_enderecosPacotes.Count; i++)
            {
                ItemDownloader itemDownloader = m_enderecosPacotes[i];

                itemDownloader.PastaDestino = Path.Combine(PastaTemp, Path.GetFileNameWithoutExtension(itemDownloader.PackagesFileName));
                itemDownloader.URL = System.IO.Path.Combine(
                    System.IO.Path.Combine(itemDownloader.BaseURL, itemDownloader.MediaID.ToString()),
                    itemDownloader.PackagesFileName);
                itemDownloader.URL = itemDownloader.URL.Replace('\\', '/');

                m_downloader.Itens.Add(itemDownloader);
            }
            bool retorno = m_downloader.Download();
            // Raised only when the downloader reports success for the whole queue.
            if (retorno && AoConcluirDownloadListaPacotes != null) AoConcluirDownloadListaPacotes(this, null);

            return retorno;
        }

        /// <summary>
        /// Parses each downloaded list into Pacote objects. From each child it takes the md5 and
        /// the arquivo path with every "../" removed, and the relative URL adds ".zip". Endereco
        /// and FilesBaseURL end up as the values computed before the loop, with slashes only.
        /// </summary>
        private void CarregarPacotes()
        {

            for (int i = 0; i < m_enderecosPacotes.Count; i++)
            {
                // DoEvents processes pending window messages, so a cancel request can be handled
                // between lists.
                Application.DoEvents();

                ItemDownloader itemDownloader = m_enderecosPacotes[i];

                SymeZa.XML.Nodo nodoPacote = new SymeZa.XML.Nodo(
                    Path.Combine(itemDownloader.PastaDestino, itemDownloader.NomeArquivo));
                string endereco = Path.Combine(itemDownloader.BaseURL, itemDownloader.MediaID.ToString());
                string arquivosBaseURL = Path.Combine(itemDownloader.BaseURL, itemDownloader.RelativeURL);

                foreach (SymeZa.XML.Nodo nodoArquivo in nodoPacote.Filhos)
                {
                    Pacote pacote = new Pacote();
                    pacote.MD5 = nodoArquivo.Atributos["md5"].Valor;
                    pacote.Arquivo = nodoArquivo.Atributos["arquivo"].Valor.Replace("../", "");
                    pacote.URLRelativa = nodoArquivo.Atributos["arquivo"].Valor.Replace("../", "") + c_extensaoPadrao;
                    pacote.CaminhoCompletoArquivo = itemDownloader.PastaDestino;
                    pacote.Endereco = Path.Combine(itemDownloader.BaseURL, itemDownloader.MediaID.ToString());
                    pacote.FilesBaseURL = Path.Combine(itemDownloader.BaseURL, itemDownloader.RelativeURL);
                    pacote.ServerType = itemDownloader.ServerType;
                    pacote.Endereco = endereco.Replace('\\', '/');
                    pacote.FilesBaseURL = arquivosBaseURL.Replace('\\', '/');
                    m_pacotes.Add(pacote);

                    if (AoCarregarPacote != null) AoCarregarPacote(pacote);
                }
            }
        }

        /// <summary>
        /// A package counts as present when its path exists and its MD5 equals the listed one;
        /// otherwise it is downloaded again.
        /// </summary>
        private bool PacoteJaBaixado(Pacote pacote)
        {
            return File.Exists(pacote.CaminhoCompletoArquivo) &&
                SymeZa.MD5.MD5.CalcularStringMD5(pacote.CaminhoCompletoArquivo) == pacote.MD5;
        }

        /// <summary>
        /// The stage is set before the cancel check, so from here on failure reports go to
        /// AoFalharDownloadPacote. Only packages not already present are queued, yet
        /// AoConcluirDownloadPacotes receives all packages, not just the fetched ones.
        /// </summary>
        private bool FazerDownloadPacotes()
        {
            m_etapaDownload = eEtapaDownload.Pacotes;
            if (m_cancelar) return false;

            m_downloader.Itens.Clear();

            if (AoIniciarDownloadPacotes != null) AoIniciarDownloadPacotes(this, null);
            foreach (Pacote pacote in m_pacotes)
            {
                Application.DoEvents();
                if (!PacoteJaBaixado(pacote))
                {
                    ItemDownloader itemDownloader = new ItemDownloader(string.Empty, string.Empty);
                    itemDownloader.URL = pacote.URL;
                    itemDownloader.PastaDestino = Path.GetDirectoryName(pacote.CaminhoCompletoArquivo);
                    m_downloader.Itens.Add(itemDownloader);
                }
            }

            bool retorno = m_downloader.Download();
            if (retorno && AoConcluirDownloadPacotes != null) AoConcluirDownloadPacotes(m_pacotes);

            return retorno;
        }

        /// <summary>
        /// Builds the list of files still to deliver, from packages flagged Atualizar. Each entry's
        /// destinoLocal goes through the path resolver before the MD5 check. A match in the
        /// destination drops the file. A match in the temp folder keeps it with baixado "true" and
        /// counts it. Anything else keeps it with baixado "false". With one entry in each case, the
        /// list holds two items, m_arquivosBaixados rises by one and m_totalArquivos is 2. A cancel
        /// mid-build returns false and leaves the list partial.
        /// </summary>
        private bool MontarListaArquivosDesatualizados()
        {
            if (m_cancelar) return false;

            m_arquivosDesatualizados = new SymeZa.XML.Nodo("arquivos", "");

            SymeZa.XML.Nodo nodoArquivos = null;
            if (AoIniciarMontangemListaArquivosDesatualizados != null) AoIniciarMontangemListaArquivosDesatualizados(this, null);
            for (int i = 0; i < m_pacotes.Count; i++)
            {
                if (m_pacotes[i].Atualizar)
                {
                    if (m_cancelar) return false;

                    nodoArquivos = new SymeZa.XML.Nodo(m_pacotes[i].CaminhoCompletoArquivo);

                    if (AoIniciarComparacaoPacote != null) AoIniciarComparacaoPacote(m_pacotes[i], nodoArquivos.Filhos.Count);

                    for (int j = 0; j < nodoArquivos.Filhos.Count; j++)
                    {
                        if (m_cancelar) return false;

                        Application.DoEvents();
                        string destinoLocal = VariablePathResolverHelper.ChangeCommomPathVersion2012(nodoArquivos.Filhos[j].Atributos["destinoLocal"].Valor);
                        string arquivo = Path.Combine(destinoLocal, nodoArquivos.Filhos[j].Atributos["nome"].Valor);

                        if (AoIniciarComparacaoArquivo != null) AoIniciarComparacaoArquivo(arquivo);
                        SymeZa.XML.Nodo nodoAux = MountFileUpdated(nodoArquivos.Filhos[j], m_pacotes[i], destinoLocal);

                        eResultadoComparacao resultado = this.ArquivoJaBaixado(arquivo, nodoAux.Atributos["md5"].Valor);

                        if (AoConcluirComparacaoArquivo != null) AoConcluirComparacaoArquivo(arquivo, resultado);

                        if (resultado == eResultadoComparacao.NaoExiste)
                        {
                            nodoAux.Atributos.Add(new SymeZa.XML.Atributo("baixado", "false"));
                        }
                        else if (resultado == eResultadoComparacao.ExisteNoTemporario)
                        {
                            nodoAux.Atributos.Add(new SymeZa.XML.Atributo("baixado", "true"));
                            m_arquivosBaixados++;
                        }
                        else continue;

                        m_arquivosDesatualizados.Filhos.Add(nodoAux);
                    }
                }
            }
            SalvarArquivosDesatualizados();
            m_totalArquivos = m_arquivosDesatualizados.Filhos.Count;
            if (AoConcluirMontangemListaArquivosDesatualizados != null) AoConcluirMontangemListaArquivosDesatualizados(m_arquivosBaixados, m_totalArquivos);

            return true;
        }

        private void AddAtributteNodoFile(SymeZa.XML.Nodo nodoFile, string name, string value)
        {
            nodoFile.Atributos.Add(new SymeZa.XML.Atributo(name, value));
        }

        /// <summary>
        /// Builds an "item" node for the outdated list. It copies nome, origemHTTP, md5 and, when
        /// present, md5Compactado from the package entry, then adds the package's file base URL as
        /// endereco, its server type and the resolved destinoLocal, which later downloads and
        /// matching rely on.
        /// </summary>
        private SymeZa.XML.Nodo MountFileUpdated(SymeZa.XML.Nodo nodo, Pacote packageNodo, string destinoLocal)
        {
            SymeZa.XML.Nodo nodoAux = new SymeZa.XML.Nodo("item", "");
            nodoAux.Atributos.Add(nodo.Atributos["nome"]);
            nodoAux.Atributos.Add(nodo.Atributos["origemHTTP"]);
            nodoAux.Atributos.Add(nodo.Atributos["md5"]);

            if (nodo.Atributos.Exists("md5Compactado"))
                nodoAux.Atributos.Add(nodo.Atributos["md5Compactado"]);

            nodoAux.Atributos.Add(new SymeZa.XML.Atributo("endereco", packageNodo.FilesBaseURL));
            nodoAux.Atributos.Add(new SymeZa.XML.Atributo("serverType", packageNodo.ServerType));
            nodoAux.Atributos.Add(new SymeZa.XML.Atributo("destinoLocal", destinoLocal));
            return nodoAux;
        }

        /// <summary>
        /// Checks the destination first and the temp folder second, so a file present in both is
        /// reported as ExisteNoDestino and skipped.
        /// </summary>
        private eResultadoComparacao ArquivoJaBaixado(string arquivo, string md5)
        {
            if (ArquivoJaBaixado(arquivo, md5, PastaDestino, false)) return eResultadoComparacao.ExisteNoDestino;
            else if (ArquivoJaBaixado(arquivo, md5, PastaTemp, true)) return eResultadoComparacao.ExisteNoTemporario;
            else return eResultadoComparacao.NaoExiste;
        }

        /// <summary>
        /// Builds the full path through the temp or local resolver against destino and compares the
        /// listed MD5 with the file's own. Missing files and any exception count as not downloaded.
        /// </summary>
        private bool ArquivoJaBaixado(string arquivo, string md5, string destino, bool tempFolder)
        {
            try
            {
                string arquivoCompleto;

                if (tempFolder)
                    arquivoCompleto = Path.Combine(destino, VariablePathResolverHelper.ResolveTempPath(arquivo, destino));
                else
                    arquivoCompleto = Path.Combine(destino, VariablePathResolverHelper.ResolveLocalPath(arquivo, destino));

                if (!File.Exists(arquivoCompleto)) return false;

                string md5Local = SymeZa.MD5.MD5.CalcularStringMD5(arquivoCompleto);

                return md5 == md5Local;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Queues each item whose baixado is not "true" (any case). When copying from a
        /// local-network machine, the item goes to the shared copier by md5 and relative path;
        /// otherwise it goes to the downloader. A download uses the compressed MD5 as the name on
        /// the server and keeps the item name plus ".zip" locally. AoConcluirDownloadArquivos is
        /// raised whatever the result, and a false result lets Iniciar retry.
        /// </summary>
        private bool FazerDownloadArquivos()
        {
            m_etapaDownload = eEtapaDownload.Arquivos;
            if (m_cancelar) return false;

            m_downloader.Itens.Clear();
            Copiador.GetCopiador().Itens.Clear();
            if (AoIniciarDownloadArquivos != null) AoIniciarDownloadArquivos(this, null);
            for (int i = 0; i < m_arquivosDesatualizados.Filhos.Count; i++)
            {
                if (m_cancelar) return false;

                Application.DoEvents();

                SymeZa.XML.Nodo arquivo = m_arquivosDesatualizados.Filhos[i];

                if (String.Compare(arquivo.Atributos["baixado"].Valor, "true", true) != 0 && m_downloadRedeLocal)
                {
                    Copiador.GetCopiador().AdicionarArquivo(arquivo.Atributos["md5"].Valor, Path.Combine(arquivo.Atributos["destinoLocal"].Valor, arquivo.Atributos["nome"].Valor));
                }
                else if (String.Compare(arquivo.Atributos["baixado"].Valor, "true", true) != 0)
                {
                    ItemDownloader itemDownloader = new ItemDownloader();
                    itemDownloader.URL = UrlCombine(arquivo.Atributos["endereco"].Valor, arquivo.Atributos["md5Compactado"].Valor);
                    itemDownloader.NomeArquivo = arquivo.Atributos["nome"].Valor + c_extensaoPadrao;
                    itemDownloader.PastaDestino = arquivo.Atributos["destinoLocal"].Valor;
                    itemDownloader.MD5 = arquivo.Atributos["md5Compactado"].Valor;

                    // Items whose combined path would leave PastaTemp, e.g. through ".." segments
                    // in destinoLocal, are skipped and stay undelivered.
                    if (!CaminhoDentroDaPasta(PastaTemp, Path.Combine(Path.Combine(PastaTemp, itemDownloader.PastaDestino), itemDownloader.NomeArquivo)))
                        continue;

                    m_downloader.Itens.Add(itemDownloader);
                }
            }

            // The copier receives the machine name and the temp folder; the downloader uses its
            // own folder, which is also PastaTemp.
            bool retorno = m_downloadRedeLocal ? Copiador.GetCopiador().Copiar(m_nomeComputador, PastaTemp) : m_downloader.Download();

            if (AoConcluirDownloadArquivos != null) AoConcluirDownloadArquivos(this, null);

            return retorno;
        }

        /// <summary>
        /// Extracts an archive with a password derived from its name minus ".zip": "a.dll.zip"
        /// yields GerarSenha("a.dll").
        /// </summary>
        private void DescompactarComSenha(ItemDownloader itemDownloader, string destino, string arqDestino)
        {
            string senha = itemDownloader.NomeArquivo.Substring(0, itemDownloader.NomeArquivo.Length - c_extensaoPadrao.Length);
            senha = GerarSenha(senha);
            SymeZa.Zip.Descompactar(arqDestino, destino, senha);
        }

        /// <summary>
        /// Returns null for a null node. Each attribute is read by name, and mediaID is parsed with
        /// int.Parse, which throws on a non-numeric value.
        /// </summary>
        private ItemDownloader MontarItemDownloader(SymeZa.XML.Nodo nodoUrlPacote)
        {
            if (nodoUrlPacote == null) return null;
            return new ItemDownloader()
            {
                BaseURL = nodoUrlPacote.Atributos["baseURL"].Valor,
                RelativeURL = nodoUrlPacote.Atributos["relativeURL"].Valor,
                ProductName = nodoUrlPacote.Atributos["productName"].Valor,
                PublicationName = nodoUrlPacote.Atributos["publicationName"].Valor,
                PackagesFileName = nodoUrlPacote.Atributos["packagesFileName"].Valor,
                ServerType = nodoUrlPacote.Atributos["serverType"].Valor,
                ComponentName = nodoUrlPacote.Atributos["componentName"].Valor,
                MediaID = int.Parse(nodoUrlPacote.Atributos["mediaID"].Valor)
            };
        }

        #endregion Métodos privados

        #region Métodos públicos

        /// <summary>
        /// Entry point. PastaDestino is assigned first because its setter creates PastaTemp, which
        /// the run uses at once. The whole pipeline runs on the calling thread and returns when it
        /// ends, is cancelled or throws.
        /// </summary>
        public void Iniciar(string pastaDestino, string usuario, string senha, string sistema, bool verificarFabrica, bool downloadRedeLocal, string nomeComputador, bool usarServidorLicencas)
        {
            PastaDestino = pastaDestino;
            m_usuario = usuario;
            m_senha = senha;
            m_sistema = sistema;
            m_verificarFabrica = verificarFabrica;
            m_downloadRedeLocal = downloadRedeLocal;
            m_nomeComputador = nomeComputador;
            m_usarServidorLicencas = usarServidorLicencas;

            Iniciar();
        }

        /// <summary>
        /// Makes loops stop at their next check and cancels the active download, without saving the
        /// list or raising AoCancelar.
        /// </summary>
        public void Finalizar()
        {
            m_cancelar = true;
            m_downloader.Cancelar();
        }

        /// <summary>
        /// Returns at once when the run is already cancelled, so a second call raises nothing.
        /// Otherwise it stops the run, saves the outdated list if the file stage was reached,
        /// deletes the done flag and raises AoCancelar. The result is always true.
        /// </summary>
        public bool Cancelar()
        {
            if (m_cancelar) return true;
            Finalizar();
            SalvarArquivosDesatualizados();

            string arqFlag = Path.Combine(PastaTemp, "done");

            if (File.Exists(arqFlag)) File.Delete(arqFlag);

            if (AoCancelar != null) AoCancelar();

            return true;
        }

        #endregion Métodos públicos

        #region Eventos da classe

        /// <summary>
        /// Handles each finished download or copy and does nothing after a cancel. Public events
        /// are raised only in the Arquivos stage, but any ".zip" is extracted into its folder under
        /// PastaTemp and then deleted. A path outside PastaTemp or a failed extraction raises
        /// AoFalharDescompactacaoArquivo and returns before the item is marked, so it is not
        /// counted.
        /// </summary>
        private void m_downloader_AoConcluirDownloadArquivo(ItemDownloader itemDownloader)
        {
            if (m_cancelar) return;
            if (m_etapaDownload == eEtapaDownload.Arquivos && AoConcluirDownloadArquivo != null)
                AoConcluirDownloadArquivo(itemDownloader);

            string destino = Path.Combine(PastaTemp, itemDownloader.PastaDestino);
            string arqDestino = Path.Combine(destino, itemDownloader.NomeArquivo);

            if (itemDownloader.NomeArquivo.EndsWith(c_extensaoPadrao))
            {
                if (!CaminhoDentroDaPasta(PastaTemp, arqDestino))
                {
                    if (AoFalharDescompactacaoArquivo != null) AoFalharDescompactacaoArquivo(itemDownloader);
                    return;
                }
                if (m_etapaDownload == eEtapaDownload.Arquivos && AoIniciarDescompactacaoArquivo != null) AoIniciarDescompactacaoArquivo(itemDownloader);
                try
                {
                    SymeZa.Zip.Descompactar(arqDestino, destino);
                    File.Delete(Path.Combine(destino, itemDownloader.NomeArquivo));
                }
                catch
                {
                    if (AoFalharDescompactacaoArquivo != null) AoFalharDescompactacaoArquivo(itemDownloader);
                    return;
                }
                if (m_etapaDownload == eEtapaDownload.Arquivos && AoConcluirDescompactacaoArquivo != null) AoConcluirDescompactacaoArquivo(itemDownloader);
            }

            Application.DoEvents();
            // Marks and counts the item in the outdated list; files without ".zip" come straight
            // here.
            AtualizarArquivosDesatualizados(itemDownloader);
        }

        /// <summary>
        /// Records the byte total reported at the end of each download pass, replacing the earlier
        /// value, and saves the list.
        /// </summary>
        private void m_downloader_AoConcluirDownload(int totalBaixado)
        {
            m_totalBytesBaixados = totalBaixado;
            SalvarArquivosDesatualizados();
        }

        /// <summary>
        /// Progress is forwarded only in the file stage, so list and package downloads report none.
        /// </summary>
        private void m_downloader_AoTransferirDados(ItemDownloader itemDownloader, int bytesBaixados, int bytesTotal)
        {
            if (m_etapaDownload == eEtapaDownload.Arquivos && AoTransferirDados != null) AoTransferirDados(itemDownloader, bytesBaixados, bytesTotal);
        }

        private void m_downloader_AoIniciarDownloadArquivo(ItemDownloader itemDownloader)
        {
            if (m_etapaDownload == eEtapaDownload.Arquivos && AoIniciarDownloadArquivo != null)
                AoIniciarDownloadArquivo(itemDownloader);
        }

        /// <summary>
        /// Sends a failure to the event for the current stage: list, package or file.
        /// </summary>
        private void m_downloader_AoFalharDownload(ItemDownloader itemDownloader, Exception excecao)
        {
            if (m_etapaDownload == eEtapaDownload.Arquivos)
            {
                if (AoFalharDownload != null) AoFalharDownload(itemDownloader, excecao);
            }
            else if (m_etapaDownload == eEtapaDownload.ListaPacotes)
            {
                if (AoFalharDownloadListaPacotes != null) AoFalharDownloadListaPacotes(itemDownloader, excecao);
            }
            else if (m_etapaDownload == eEtapaDownload.Pacotes)
            {
                if (AoFalharDownloadPacote != null) AoFalharDownloadPacote(itemDownloader, excecao);
            }
        }

        /// <summary>
        /// Forwarded in every stage.
        /// </summary>
        private void m_downloader_AoFalharReaproveitamento(ItemDownloader itemDownloader, Exception excecao)
        {
            if (AoFalharReaproveitamento != null) AoFalharReaproveitamento(itemDownloader, excecao);
        }

        #endregion Eventos da classe
    }
}
