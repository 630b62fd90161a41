using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MelreNia
{
    /// <summary>
    /// A janela da atualização: ao abrir, atualiza o próprio MelreNia quando há versão nova e
    /// depois roda o Atualizador, mostrando cada etapa (também no Trace). -a fecha a janela ao
    /// terminar, -m a abre minimizada, -pus a mantém na frente.
    /// </summary>
    public class frmPrincipal : Form
    {
        private readonly OpcoesInicializacao m_opcoes;
        private readonly Atualizador m_atualizador = new Atualizador();
        private readonly Label lblEtapa = new Label();
        private readonly Label lblArquivo = new Label();
        private readonly ProgressBar pgbArquivo = new ProgressBar();
        private readonly ProgressBar pgbTotal = new ProgressBar();
        private readonly ListBox lstMensagens = new ListBox();
        private readonly Button btnCancelar = new Button();
        private bool m_terminou;

        public frmPrincipal(OpcoesInicializacao opcoes)
        {
            m_opcoes = opcoes;
            Text = T("wnd_title_update");
            ClientSize = new Size(520, 360);
            StartPosition = FormStartPosition.CenterScreen;
            WindowState = opcoes.Minimizado ? FormWindowState.Minimized : FormWindowState.Normal;
            TopMost = opcoes.ParametroRequerido;
            lblEtapa.SetBounds(12, 12, 496, 18);
            lblArquivo.SetBounds(12, 34, 496, 18);
            pgbArquivo.SetBounds(12, 56, 496, 16);
            pgbTotal.SetBounds(12, 78, 496, 16);
            lstMensagens.SetBounds(12, 102, 496, 214);
            lstMensagens.HorizontalScrollbar = true;
            btnCancelar.SetBounds(433, 326, 75, 23);
            btnCancelar.Text = T("btn_cancel");
            btnCancelar.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { lblEtapa, lblArquivo, pgbArquivo, pgbTotal, lstMensagens, btnCancelar });

            Atualizador a = m_atualizador;
            a.AoIniciarConexao += delegate { Mostrar(T("msg_text_connecting")); };
            a.AoConcluirConexao += delegate { Mostrar(T("msg_text_connected")); };
            a.AoIniciarAutenticacao += delegate { Mostrar(T("msg_text_authenticating")); };
            a.AoConcluirAutenticacao += delegate { Mostrar(T("msg_text_authenticated")); };
            a.AoFalharAutenticacao += resposta => Mostrar(T("msg_text_authenticationRefused") + " (" + resposta.Valor + ")");
            a.AoSistemSemAtualizacao += endereco => Mostrar(T("msg_text_systemWithoutUpdate") + " " + endereco);
            a.AoIniciarDownloadListaPacotes += delegate { Mostrar(T("msg_text_downloadingPackageLists")); };
            a.AoConcluirDownloadListaPacotes += delegate { Mostrar(T("msg_text_packageListsDownloaded")); };
            a.AoFalharDownloadListaPacotes += (item, excecao) => Falhar("msg_text_packageListFailed", item, excecao);
            a.AoCarregarPacote += pacote => Mostrar(T("msg_text_packageLoaded") + " " + pacote.Arquivo);
            a.AoIniciarDownloadPacotes += delegate { Mostrar(T("msg_text_downloadingPackages")); };
            a.AoConcluirDownloadPacotes += pacotes => Mostrar(T("msg_text_packagesDownloaded") + " " + pacotes.Count);
            a.AoFalharDownloadPacote += (item, excecao) => Falhar("msg_text_packageFailed", item, excecao);
            a.AoIniciarMontangemListaArquivosDesatualizados += delegate { Mostrar(T("msg_text_comparingFiles")); };
            a.AoIniciarComparacaoPacote += (pacote, total) => Progresso(pgbTotal, 0, total);
            a.AoIniciarComparacaoArquivo += arquivo => lblArquivo.Text = arquivo;
            a.AoConcluirComparacaoArquivo += (arquivo, resultado) =>
            {
                Progresso(pgbTotal, pgbTotal.Value + 1, pgbTotal.Maximum);
                if (resultado != eResultadoComparacao.ExisteNoDestino) Mostrar(arquivo + ": " + T("msg_text_" + resultado));
            };
            a.AoConcluirMontangemListaArquivosDesatualizados += (baixados, total) =>
            {
                Mostrar(T("msg_text_outdatedFiles") + " " + total);
                Progresso(pgbTotal, baixados, total);
            };
            a.AoIniciarDownloadArquivos += delegate { Mostrar(T("msg_text_downloadingFiles")); };
            a.AoIniciarDownloadArquivo += item => lblArquivo.Text = item.NomeArquivo;
            a.AoTransferirDados += (item, bytesBaixados, bytesTotal) => Progresso(pgbArquivo, bytesBaixados, bytesTotal);
            a.AoConcluirDownloadArquivo += item => Progresso(pgbTotal, pgbTotal.Value + 1, pgbTotal.Maximum);
            a.AoFalharDownload += (item, excecao) => Falhar("msg_text_downloadFailed", item, excecao);
            a.AoFalharReaproveitamento += (item, excecao) => Falhar("msg_text_reuseFailed", item, excecao);
            a.AoIniciarDescompactacaoArquivo += item => lblArquivo.Text = T("msg_text_unzipping") + " " + item.NomeArquivo;
            a.AoFalharDescompactacaoArquivo += item => Mostrar(T("msg_text_unzipFailed") + " " + item.NomeArquivo);
            a.AoConcluirDescompactacaoArquivo += item => lblArquivo.Text = item.NomeArquivo;
            a.AoConcluirDownloadArquivos += delegate { Mostrar(T("msg_text_filesDownloaded")); };
            a.AoCancelar += () => Mostrar(T("msg_text_cancelled"));
            a.AoConcluirAtualizacao += (baixados, total, bytes, concluido) => Mostrar(concluido
                ? string.Format(T("msg_text_updateDownloaded"), baixados, bytes)
                : total == 0 ? T("msg_text_noUpdate") : string.Format(T("msg_text_updateIncomplete"), baixados, total));
        }

        private static string T(string chave)
        {
            return Tradutor.GetTradutor().Traduzir(chave);
        }

        private void Mostrar(string texto)
        {
            Trace.WriteLine(texto);
            lblEtapa.Text = texto;
            lstMensagens.TopIndex = lstMensagens.Items.Add(texto);
        }

        private void Falhar(string chave, ItemDownloader item, Exception excecao)
        {
            Mostrar(T(chave) + " " + item.URL + ": " + excecao.Message);
        }

        private static void Progresso(ProgressBar barra, int valor, int maximo)
        {
            barra.Maximum = Math.Max(maximo, 1);
            barra.Value = Math.Max(0, Math.Min(valor, barra.Maximum));
        }

        private static bool Ligado(string chave)
        {
            return string.Compare(GestorConfiguracoes.GetGestor().Configuracoes[chave], "true", true) == 0;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Application.DoEvents();
            try
            {
                GestorAutoUpdate autoUpdate = new GestorAutoUpdate();
                if (autoUpdate.PrecisaAutoAtualizar() && !autoUpdate.AutoAtualizar())
                {
                    Mostrar(T("msg_text_autoUpdateFailed"));
                }
            }
            catch (Exception excecao)
            {
                Mostrar(T("msg_text_autoUpdateFailed") + " " + excecao.Message);
            }

            // A instalação é a pasta acima de Program\bin, onde o MelreNia está.
            ConfiguracoesColecao configuracoes = GestorConfiguracoes.GetGestor().Configuracoes;
            try
            {
                m_atualizador.Iniciar(new DirectoryInfo(Path.GetFullPath(Application.StartupPath)).Parent.Parent.FullName,
                    configuracoes["serialNumber"], configuracoes["productKey"], InformacoesZentato.GetInformacoes().IdBiblioteca,
                    Ligado("checkFactoryUpdate"), Ligado("localNetworkUpdate"), configuracoes["computerName"],
                    LicenseServerConfigurationManager.GetInstance().Load() != null);
            }
            catch (Exception excecao)
            {
                Mostrar(excecao.Message);
            }

            m_terminou = true;
            btnCancelar.Text = T("btn_close");
            if (m_opcoes.VerificacaoAutomatica)
            {
                Close();
            }
        }

        /// <summary>
        /// Fechar durante a atualização a cancela.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!m_terminou)
            {
                e.Cancel = true;
                m_atualizador.Cancelar();
            }
            base.OnFormClosing(e);
        }
    }
}
