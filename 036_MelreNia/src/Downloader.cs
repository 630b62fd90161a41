/*
 * Downloads a list of items over HTTP into folders under a common destination, one item at a time,
 * and reports progress through events. Download opens each response on a BackgroundWorker.
 * Meanwhile the calling thread pumps Application.DoEvents until bw_RunWorkerCompleted hands back
 * the response or the exception through shared fields. The body is then streamed to disk on the
 * calling thread. After each success, other items with the same MD5 get a copy of the file instead
 * of a second download. Cancelar only raises a flag that the read loop and the item loop check
 * between steps, so cancellation takes effect at the next chunk or item.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.ComponentModel;

namespace MelreNia
{
    public class Downloader
    {
        #region Atributos

        /// <summary>
        /// Items are processed in collection order. An item whose Downloaded is already true is
        /// skipped, so a second Download call only fetches the items still missing.
        /// </summary>
        private ItemDownloaderColecao m_itens = new ItemDownloaderColecao();
        private bool m_cancelar = false;
        /// <summary>
        /// Sum of bytes written across all files in one Download call; it is reset at the start and
        /// passed to AoConcluirDownload.
        /// </summary>
        private int m_totalBaixado;
        /// <summary>
        /// Handshake between bw_RunWorkerCompleted and the wait loop in Download. It is cleared
        /// before each request and set once the worker has produced a response or an exception.
        /// </summary>
        private bool m_finalizouTentativaDownload = false;

        #endregion


        #region Eventos

        public event IniciarDownloadArquivoHandler AoIniciarDownloadArquivo;

        public event TransferirDadosHandler AoTransferirDados;

        public event ConcluirDownloadArquivoHandler AoConcluirDownloadArquivo;

        public event ConcluirDownloadHandler AoConcluirDownload;

        public event FalharDownloadHandler AoFalharDownload;

        public event CancelarDownloadHandler AoCancelarDownload;
        
        public event FalhaReaproveitarArquivosHandler AoFalharReaproveitamento;
        #endregion


        #region Propriedades
        public ItemDownloaderColecao Itens
        {
            get { return m_itens; }
        }

        public string PastaDestino
        {
            get { return m_pastaDestino; }
            set { m_pastaDestino = value; }
        }
        #endregion


        #region Metodos Publicos

        /// <summary>
        /// Returns true only when every attempted item finished without an exception and no
        /// cancellation happened. A failing item is reported through AoFalharDownload and the loop
        /// moves on, so later files are still tried.
        /// </summary>
        public bool Download()
        {
            HttpWebRequest httpRequest;
            // One MiB is read per call to Read.
            byte[] buffer = new byte[1048576];
            int totalLido = 0;
            int quantidadeLida;
            int totalBytes;
            m_totalBaixado = 0;
            bool houveFalha = false;
            bool houveFalhaConclusiva = false;
            m_cancelar = false;

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            foreach (ItemDownloader arquivo in this.Itens)
            {
                if (!arquivo.Downloaded)
                {
                    // Reset for each item, so the wait loop below can't exit on the previous
                    // item's completion and a stale response or exception isn't reused.
                    m_finalizouTentativaDownload = false;
                    m_ultimaFalha = null;
                    m_httpResponse = null;

                    string directoryName = String.Empty;

                    try
                    {
                        houveFalha = false;

                        if (AoIniciarDownloadArquivo != null)
                            AoIniciarDownloadArquivo(arquivo);

                        httpRequest = (HttpWebRequest)WebRequest.Create(arquivo.URL);
                        httpRequest.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                        httpRequest.Proxy = GestorConfiguracoes.GetGestor().GetConfiguracaoProxy();

                        // The same worker is reused for every item. The wait loop below makes sure
                        // the previous run has completed before RunWorkerAsync is called again; a
                        // call while the worker is busy would throw.
                        bw.RunWorkerAsync(httpRequest);

                        // Blocks the caller while keeping the UI message loop running, which is
                        // also what lets the worker's completion event be delivered on this
                        // thread.
                        while (!m_finalizouTentativaDownload)
                            Application.DoEvents();

                        // An exception from GetResponse, such as an HTTP error status, is rethrown
                        // here so it reaches the common failure handler below.
                        if (m_httpResponse == null && m_ultimaFalha != null)
                            throw m_ultimaFalha;
                        if (m_httpResponse == null)
                            throw new Exception("HTTPResponse nulo");
                        
                        Stream responseStream = m_httpResponse.GetResponseStream();
                        responseStream.ReadTimeout = 15000;
                        // ContentLength is -1 when the server sends no length, so progress
                        // listeners may receive a negative total.
                        totalBytes = (int)m_httpResponse.ContentLength;
                        
                        directoryName = GetDirectoryName(arquivo);

                        try
                        {
                            Directory.CreateDirectory(directoryName);
                        }
                        catch(Exception excDiretorio)
                        {
                            throw new Exception("Não foi possível criar diretório no caminho: " + directoryName, excDiretorio);
                        }

                        if(!Directory.Exists(directoryName))
                            throw new Exception("Não foi possível encontrar diretório no caminho: " + directoryName);

                        FileStream fileStream=null;

                        try
                        {
                            // FileMode.Create overwrites any existing file with the same name.
                            fileStream = new FileStream(Path.Combine(directoryName, arquivo.NomeArquivo), FileMode.Create);
                        }
                        catch(Exception excArquivo)
                        {
                            throw new Exception("Não foi possível criar arquivo no caminho: " + Path.Combine(directoryName, arquivo.NomeArquivo), excArquivo);
                        }

                        // A Read that returns 0 marks the end of the body, and the zero-length
                        // Write that follows changes nothing. Progress reports a running total for
                        // this file: reads of 1048576 and then 500 bytes report 1048576 and then
                        // 1049076 against the same totalBytes.
                        do
                        {
                            if(!responseStream.CanRead)
                                throw new Exception("Não foi possível ler o ResponseStream. " + arquivo.URL);

                            quantidadeLida = responseStream.Read(buffer, 0, buffer.Length);

                            fileStream.Write(buffer, 0, quantidadeLida);
                            totalLido += quantidadeLida;

                            if (AoTransferirDados != null)
                                AoTransferirDados(arquivo, totalLido, totalBytes);

                            Application.DoEvents();
                        }
                        while (quantidadeLida > 0 && !m_cancelar);

                        // Per-file counters are reset so the next item's progress starts from
                        // zero.
                        m_totalBaixado += totalLido;
                        quantidadeLida = 0;
                        totalLido = 0;

                        fileStream.Close();
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the block above ends up here, including ones thrown
                        // by event handlers.
                        if (AoFalharDownload != null)
                            AoFalharDownload(arquivo, ex);

                        Application.DoEvents();

                        // falha fatal
                        houveFalha = true;
                        houveFalhaConclusiva = true;
                    }
                    finally
                    {
                        if (m_httpResponse != null)
                            m_httpResponse.Close();
                    }

                    // A cancelled file is neither marked Downloaded nor announced as complete, so
                    // it is downloaded again on the next call.
                    if (!houveFalha && !m_cancelar)
                    {
                        if (AoConcluirDownloadArquivo != null)
                            AoConcluirDownloadArquivo(arquivo);

                        arquivo.Downloaded = true;

                        // Runs before the foreach advances, so duplicates that it marks as
                        // Downloaded are skipped by the outer loop.
                        ReaproveitarArquivos(arquivo);
                    }

                    if (m_cancelar)
                        break;
                }
            }

            // Cancellation returns false without raising AoConcluirDownload. It clears the flag so
            // the next Download call starts fresh.
            if (m_cancelar)
            {
                if (bw.IsBusy)
                    bw.CancelAsync();

                m_cancelar = false;
                houveFalhaConclusiva = true;

                return false;
            }

            if (AoConcluirDownload != null)
                AoConcluirDownload(m_totalBaixado);

            // Se há algum arquivo nao baixado. Retorna falso

            if (houveFalhaConclusiva)
                return false;

            return true;
        }

        /// <summary>
        /// Runs when the worker finishes. A Result that is neither a response nor an exception, as
        /// when the argument was not a request, leaves both fields null; Download then reports a
        /// null response.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result is HttpWebResponse)
                m_httpResponse = e.Result as HttpWebResponse;
            else if (e.Result is Exception)
                m_ultimaFalha = e.Result as Exception;

            m_finalizouTentativaDownload = true;
        }

        /// <summary>
        /// Runs on a thread-pool thread and only performs the blocking GetResponse. Exceptions are
        /// returned as the Result instead of escaping, so the completion handler tells success from
        /// failure by the Result's type.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            HttpWebRequest httpRequest = e.Argument as HttpWebRequest;

            if (httpRequest != null)
            {
                try
                {
                    e.Result = (HttpWebResponse)httpRequest.GetResponse();
                }
                catch (Exception ex)
                {
                    e.Result = ex;
                }
            }
        }

        HttpWebResponse m_httpResponse;
        string m_pastaDestino;
        Exception m_ultimaFalha;

        /// <summary>
        /// Copies the file just downloaded to every undownloaded item that has the same non-empty
        /// MD5 but a different folder or file name. Each copy is announced with the start and
        /// completion events and marked Downloaded. The first exception stops the whole pass and is
        /// reported for the item being processed; items not reached stay undownloaded and are
        /// fetched normally.
        /// </summary>
        void ReaproveitarArquivos(ItemDownloader arquivoBaixado)
        {
            string directoryName = GetDirectoryName(arquivoBaixado);
            ItemDownloader arqAtual=null;

            if (string.IsNullOrEmpty(arquivoBaixado.MD5))
                return;

            try
            {
                foreach (ItemDownloader arq in this.Itens)
                {
                    if (m_cancelar)
                        break;

                    arqAtual = arq;
                    
                    // The item just downloaded also matches by MD5, but it is already Downloaded,
                    // so it is skipped here.
                    if (arq.MD5 == arquivoBaixado.MD5 && !arq.Downloaded)
                    {
                        string directoryName2 = GetDirectoryName(arq);

                        if (string.Compare(directoryName, directoryName2) != 0 || string.Compare(arquivoBaixado.NomeArquivo, arq.NomeArquivo) != 0)
                        {
                            // Copia
                            arq.NomeArquivo = Path.GetFileNameWithoutExtension(arq.NomeArquivo);
                            
                            string caminhoOrigem = Path.Combine(directoryName, Path.GetFileNameWithoutExtension(arquivoBaixado.NomeArquivo));
                            string caminhoDestino = Path.Combine(directoryName2, arq.NomeArquivo);

                            if (!Directory.Exists(Path.GetDirectoryName(caminhoDestino)))
                                Directory.CreateDirectory(Path.GetDirectoryName(caminhoDestino));

                            if (AoIniciarDownloadArquivo != null)
                                AoIniciarDownloadArquivo(arq);

                            // Overwrites an existing destination file.
                            File.Copy(caminhoOrigem, caminhoDestino, true);

                            if (AoConcluirDownloadArquivo != null)
                                AoConcluirDownloadArquivo(arq);

                            arq.Downloaded = true;

                            Application.DoEvents();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (AoFalharReaproveitamento != null)
                    AoFalharReaproveitamento(arqAtual, ex);
            }
        }

        /// <summary>
        /// Resolves an item's folder. A null or empty item folder means the common destination
        /// itself; otherwise it is a subfolder, e.g. destination "C:\tmp" with item folder "lib"
        /// gives "C:\tmp\lib".
        /// </summary>
        private string GetDirectoryName(ItemDownloader item)
        {
            if (item.PastaDestino == null || item.PastaDestino == string.Empty)
                return PastaDestino;

            return Path.Combine(PastaDestino, item.PastaDestino);
        }

        /// <summary>
        /// Repeated calls while a cancellation is pending raise AoCancelarDownload only once.
        /// Download clears the flag when it returns after cancelling.
        /// </summary>
        public void Cancelar()
        {
            if (m_cancelar)
                return;

            m_cancelar = true;

            if (AoCancelarDownload != null)
                AoCancelarDownload();
        }
        #endregion
    }
}
