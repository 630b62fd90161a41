/*
 * Asks a web service whether an update package exists for this installation and, if so, hands its
 * installation to an external program. PrecisaAutoAtualizar must run first: it stores the package
 * address that AutoAtualizar needs, and AutoAtualizar clears that address afterwards.
 * AutoAtualizar downloads the package into a temporary folder with Downloader and extracts it. It
 * then writes an XML command file telling the external program to copy the extracted files into
 * the application folder, restart the executable and remove the temporary folder, starts that
 * program and kills the current process. A shared success flag carries the outcome from step to
 * step, and every step is logged through an XMLTracer.
 */
using System;
using System.Windows.Forms;
using System.IO;
using SymeZa.XML;
using System.Diagnostics;
using System.Configuration;
using System.Reflection;

namespace MelreNia
{
    /// <summary>
    /// Passa os seguintes parametros para executar o autoarquivo:
    /// 
    /// arquivo: Arquivo de comandos
    /// </summary>
    public class GestorAutoUpdate
    {
        /// <summary>
        /// Package address returned by the service. It is non-empty only between a positive
        /// PrecisaAutoAtualizar and the end of the next AutoAtualizar.
        /// </summary>
        private string m_enderecoArquivo;
        /// <summary>
        /// Holds the download folder first; Descompactar redirects it to the extraction subfolder,
        /// which is what Copiar reads.
        /// </summary>
        private string m_pastaTemp;
        private string m_pastaDestino;

        private XMLTracer m_tracer;
        /// <summary>
        /// Outcome shared by all steps. Each later step returns early when it is false, and
        /// AutoAtualizar returns it.
        /// </summary>
        private bool m_sucesso = true;

        public GestorAutoUpdate()
        {
            // The log name carries a timestamp to the second, so separate instances write separate
            // logs in the temp folder unless two are created within the same second.
            m_tracer = new XMLTracer(Path.Combine(Path.GetTempPath(), "pu_au_" + DateTime.Now.ToString("yyMMdd_HHmmss") + ".log"));
            m_tracer.AutoSalvar = true;
        }

        public bool PrecisaAutoAtualizar()
        {
            try
            {
                string appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(4);

                m_tracer.Registrar("0", "Iniciou", true, "");

                MelreNia.WSAtualizadorMelreNia.ServicoAtualizadorMelreNia servico = null;
                try
                {
                    servico = new WSAtualizadorMelreNia.ServicoAtualizadorMelreNia();
                    m_tracer.Registrar("0", "Criar servico", true, null);
                    servico.Proxy = GestorConfiguracoes.GetGestor().GetConfiguracaoProxy();
                }
                catch (Exception excServico)
                {
                    m_tracer.Registrar("0", "Criar servico", false, excServico.ToString());
                    return false;
                }

                string serial;
                try
                {
                    serial = GestorConfiguracoes.GetGestor().Configuracoes["serialNumber"];
                    if (string.IsNullOrEmpty(serial))
                        throw new Exception("Consultando servico. #SNull");

                    // The serial is masked in this log entry.
                    m_tracer.Registrar("0", "DATA", true, "***" + "-" + appVersion + "-" + GestorConfiguracoes.GetGestor().Configuracoes["zentatoVersion"]);
                    m_enderecoArquivo = servico.ObterAtualizacaoMelreNia(serial, appVersion, GestorConfiguracoes.GetGestor().Configuracoes["zentatoVersion"]);
                    m_tracer.Registrar("0", "Consulta servico", true, m_enderecoArquivo);
                }
                catch (Exception excRegistrar)
                {
                    m_tracer.Registrar("0", "Consulta servico", false, excRegistrar.ToString());
                    throw new Exception("Consultando servico", excRegistrar);
                }

                m_tracer.Registrar("0", "Atualizar", true, (!string.IsNullOrEmpty(m_enderecoArquivo)).ToString());
                return !string.IsNullOrEmpty(m_enderecoArquivo);
            }
            finally
            {
                m_tracer.Salvar();
            }
        }

        /// <summary>
        /// Returns false without doing anything when no address is stored. Any exception from the
        /// steps is swallowed and turned into false. When every step succeeds, the process is
        /// killed inside Copiar, so a call that returns reports false.
        /// </summary>
        public bool AutoAtualizar()
        {
            try
            {
                if (string.IsNullOrEmpty(m_enderecoArquivo))
                    return false;
                    
                m_pastaTemp = Path.Combine(Path.GetTempPath(), "pu_au");
                m_pastaDestino = Path.GetFullPath(Application.StartupPath);

                // Removes leftovers from an earlier run, so only this package's files are
                // extracted and copied.
                if(Directory.Exists(m_pastaTemp))
                    Directory.Delete(m_pastaTemp, true);

                m_tracer.Registrar("0", "Deletar pasta temp", true, m_pastaTemp);
                Directory.CreateDirectory(m_pastaTemp);
                m_tracer.Registrar("0", "Criar pasta temp", true, m_pastaTemp);

                Baixar();
                Descompactar();

                Copiar();
            }
            catch
            {
                m_sucesso = false;                
            }
            finally
            {
                m_tracer.Salvar();
                // Clearing the address makes a second call return false until PrecisaAutoAtualizar
                // runs again.
                m_enderecoArquivo = null;
            }

            return m_sucesso;
        }

        /// <summary>
        /// Downloads the package into the temp folder as the only item. Both handlers run during
        /// Download, before its return value is assigned to m_sucesso.
        /// </summary>
        private void Baixar()
        {
            Downloader downloader = new Downloader();
            downloader.Itens.Add(m_enderecoArquivo);
            downloader.PastaDestino = m_pastaTemp;
            downloader.AoConcluirDownload += new ConcluirDownloadHandler(downloader_AoConcluirDownload);
            downloader.AoFalharDownload += new FalharDownloadHandler(downloader_AoFalharDownload);
            m_sucesso = downloader.Download();
        }


        private void Descompactar()
        {
            if (!m_sucesso)
                return;

            // The zip file name is the last segment of the address after "/", e.g.
            // ".../pacote/update.zip" gives "update.zip" inside the temp folder.
            string arquivoZip = m_enderecoArquivo.Substring(m_enderecoArquivo.LastIndexOf("/") + 1);
            arquivoZip = Path.Combine(m_pastaTemp, arquivoZip);
            // From here on m_pastaTemp points to the extraction folder, and Copiar takes its file
            // list from it.
            m_pastaTemp = Path.Combine(m_pastaTemp, "pu");

            if(!Directory.Exists(m_pastaTemp))
                Directory.CreateDirectory(m_pastaTemp);

            m_sucesso = SymeZa.Zip.Descompactar(arquivoZip, m_pastaTemp);

            m_tracer.Registrar("0", "Descompactar arquivo", true, arquivoZip);
        }

        private void Copiar()
        {
            if (!m_sucesso)
                return;

            bool showMessage=true;
            string showMessageAux = GestorConfiguracoes.GetGestor().Configuracoes["showPermissionMessage"];
            // An absent or empty setting and an unparsable value both leave the dialog on. Only a
            // value that bool.TryParse reads as false turns it off.
            if(!string.IsNullOrEmpty(showMessageAux) && !bool.TryParse(showMessageAux, out showMessage))
                showMessage = true;

            if(showMessage)
            {
                frmMensagem frmMensagem = new frmMensagem(Tradutor.GetTradutor().Traduzir("msg_text_requireAdministratorAutoUpdate"), 
                                                            "SelroLin", 
                                                            30, true, false);
                DialogResult dr = frmMensagem.ShowDialog();

                // Cancel aborts the install and leaves the current version running.
                if (dr == DialogResult.Cancel)
                {
                    m_tracer.Registrar("0", "Copiar Arquivos", true, "Cancelou");
                    m_sucesso = false;
                    return;       
                }
            }

            string arquivoComando = Path.Combine(Path.GetTempPath(), "pu_au.comandos");
            // Only files directly inside the extraction folder are listed; subfolders get no copy
            // commands.
            FileInfo[] arquivos = new DirectoryInfo(m_pastaTemp).GetFiles();
            Nodo nodoComandos = new Nodo("comandos", "");
            // One copy command is written per file: the source is in the extraction folder and the
            // destination has the same name in the application folder.
            for (int i = 0; i < arquivos.Length; i++)
            {
                Nodo nodoComando = new Nodo("comando", "");
                nodoComando.Atributos.Add(new Atributo("id", "copiar"));

                Nodo nodoParametro = new Nodo("parametro", "");
                nodoParametro.Atributos.Add(new Atributo("id", "origem"));
                nodoParametro.Atributos.Add(new Atributo("valor", arquivos[i].FullName));
                nodoComando.Filhos.Add(nodoParametro);

                nodoParametro = new Nodo("parametro", "");
                nodoParametro.Atributos.Add(new Atributo("id", "destino"));
                nodoParametro.Atributos.Add(new Atributo("valor", Path.Combine(m_pastaDestino, arquivos[i].Name)));
                nodoComando.Filhos.Add(nodoParametro);

                nodoComandos.Filhos.Add(nodoComando);
            }

            // After the copies, the external program is told to start this executable from the
            // application folder and then to delete the whole temporary folder.
            Nodo nodoComando2 = new Nodo("comando", "");
            nodoComando2.Atributos.Add(new Atributo("id", "executarArquivo"));

            Nodo nodoParametro2 = new Nodo("parametro", "");
            nodoParametro2.Atributos.Add(new Atributo("id", "arquivo"));
            nodoParametro2.Atributos.Add(new Atributo("valor", Path.Combine(m_pastaDestino, Path.GetFileName(Application.ExecutablePath))));
            nodoComando2.Filhos.Add(nodoParametro2);
            
            nodoComandos.Filhos.Add(nodoComando2);

            Nodo nodoComando3 = new Nodo("comando", "");
            nodoComando3.Atributos.Add(new Atributo("id", "deletar"));

            Nodo nodoParametro3 = new Nodo("parametro", "");
            nodoParametro3.Atributos.Add(new Atributo("id", "destino"));
            nodoParametro3.Atributos.Add(new Atributo("valor", Path.Combine(Path.GetTempPath(), "pu_au")));
            nodoComando3.Filhos.Add(nodoParametro3);

            nodoComandos.Filhos.Add(nodoComando3);

            nodoComandos.SalvaXML(arquivoComando);

            // The path is quoted so that a temp path containing spaces arrives as a single
            // argument.
            ExecutarComando("\"" + arquivoComando + "\"");

            // m_sucesso is still true here only if the external program started. The current
            // process then ends so that its files can be replaced.
            if (m_sucesso)
                Process.GetCurrentProcess().Kill();
        }

        private void ExecutarComando(string parametros)
        {
            if (!m_sucesso)
                return;

            // The program to run is named in the appSettings entry executarAoTerminarDownload and
            // resolved relative to the startup folder. If it fails to start, m_sucesso becomes
            // false.
            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(Application.StartupPath, ConfigurationManager.AppSettings["executarAoTerminarDownload"]), parametros);
            startInfo.WorkingDirectory = Application.StartupPath;

            Process proc = new Process();
            proc.StartInfo = startInfo;

            try
            {
                proc.Start();
                System.Windows.Forms.Application.DoEvents();
            }
            catch
            {
                m_sucesso = false;
            }
        }


        #region Events

        void downloader_AoFalharDownload(ItemDownloader itemDownloader, Exception excecao)
        {
            m_sucesso = false;
            // Records the full exception text for the failed item in the log.
            m_tracer.Registrar("0", "Baixar arquivo", false, excecao.ToString());
        }

        void downloader_AoConcluirDownload(int totalBaixado)
        {
            // Logs completion, then sets the flag to false when zero bytes were written in total.
            m_tracer.Registrar("0", "Baixar arquivo", true, null);

            if (totalBaixado == 0)
                m_sucesso = false;
        }
        #endregion
    }
}
