using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MelreNia.Properties;

namespace MelreNia
{
    public partial class frmConfiguracoes : Form
    {
        /// <summary>
        /// The settings load after InitializeComponent, so that the controls exist. Setting Checked
        /// on them fires the CheckedChanged handlers, which enable or disable the proxy fields to
        /// match the stored values.
        /// </summary>
        public frmConfiguracoes()
        {
            //Inicializa o InitializeComponents
            InitializeComponent();
            //Adiciona ícone da aplicação ao formulário
            this.Icon = MelreNia.Properties.Resources.melrenia_config;
            //Carrega as configurações da aplicação do arquivo MelreNia.config
            this.CarregarConfiguracoes();
            //Traduz o texto dos controles de acordo a linguagem configurada
            this.Traduzir();
        }

        private void Traduzir()
        {
            grpPeriodo.Text = Tradutor.GetTradutor().Traduzir("msg_text_configuration_period");
            rbtDiario.Text = Tradutor.GetTradutor().Traduzir("msg_text_configuration_daily");
            rbtMensal.Text = Tradutor.GetTradutor().Traduzir("msg_text_configuration_monthly");
            rbtQuinzenal.Text = Tradutor.GetTradutor().Traduzir("msg_text_configuration_fortnightly");
            rbtSemanal.Text = Tradutor.GetTradutor().Traduzir("msg_text_configuration_weekly");
            chkFabrica.Text = Tradutor.GetTradutor().Traduzir("msg_text_checkFactoryUpdates");
            grpRedeLocal.Text = Tradutor.GetTradutor().Traduzir("msg_text_updateViaLan");
            chkTornarServidor.Text = Tradutor.GetTradutor().Traduzir("msg_text_makeThisComputerServer");
            chkViaRedeLocal.Text = Tradutor.GetTradutor().Traduzir("msg_text_makeUpdateViaLan");
            lblInformeNomeComputador.Text = Tradutor.GetTradutor().Traduzir("msg_text_informComputerServerName");
            btnProcurarComputadores.Text = Tradutor.GetTradutor().Traduzir("btn_findComputers");
            btnCancelar.Text = Tradutor.GetTradutor().Traduzir("btn_cancel");
            btnOk.Text = Tradutor.GetTradutor().Traduzir("btn_ok");
            rbtUsarConfigProxy.Text = Tradutor.GetTradutor().Traduzir("msg_text_proxy_use");
            rbtAutoDetectarProxy.Text = Tradutor.GetTradutor().Traduzir("msg_text_proxy_auto_detect_network");
            chkAutenticarProxy.Text = Tradutor.GetTradutor().Traduzir("msg_text_proxy_authenticate");
            lblEnderecoProxy.Text = Tradutor.GetTradutor().Traduzir("msg_text_proxy_address");
            lblPortaProxy.Text = Tradutor.GetTradutor().Traduzir("msg_text_proxy_port");
            lblUsuarioProxy.Text = Tradutor.GetTradutor().Traduzir("msg_text_proxy_user");
            lblSenhaProxy.Text = Tradutor.GetTradutor().Traduzir("msg_text_proxy_password");
            this.Text = Tradutor.GetTradutor().Traduzir("wnd_title_configuration");
        }

        /// <summary>
        /// Carrega configurações do arquivo MelreNia.config
        /// </summary>
        private void CarregarConfiguracoes()
        {
            //Lê configurações do arquivo MelreNia.config
            GestorConfiguracoes.GetGestor().CarregarConfiguracoes();

            //Carrega intervalo de dias para atualização
            string intervaloDiasAtualizacao = "7";
            // A missing "interval" key falls back to "7", which selects weekly.
            if (GestorConfiguracoes.GetGestor().Configuracoes.ContainsKey("interval"))
            {
                intervaloDiasAtualizacao = GestorConfiguracoes.GetGestor().Configuracoes["interval"];
            }

            // These are exact string matches. A stored value outside 1, 7, 15 or 30 (for example
            // "07") checks no button, so the weekly button checked in the designer stays selected.
            if (intervaloDiasAtualizacao == "1")
            {
                rbtDiario.Checked = true;
            }
            else if (intervaloDiasAtualizacao == "7")
            {
                rbtSemanal.Checked = true;
            }
            else if (intervaloDiasAtualizacao == "15")
            {
                rbtQuinzenal.Checked = true;
            }
            else if (intervaloDiasAtualizacao == "30")
            {
                rbtMensal.Checked = true;
            }


            bool aux = false;
            // Boolean.TryParse sets aux to false for text it cannot parse, including null. Such
            // values show as unchecked. It ignores case, so the "True"/"False" written by
            // SalvarConfiguracoes reads back correctly.
            Boolean.TryParse(GestorConfiguracoes.GetGestor().Configuracoes["checkFactoryUpdate"], out aux);
            //Carrega intervalo para atualização da fábrica
            chkFabrica.Checked = aux;

            aux = false;
            Boolean.TryParse(GestorConfiguracoes.GetGestor().Configuracoes["isServer"], out aux);
            //Carrega se o computador é o servidor de compartilhamento
            chkTornarServidor.Checked = aux;

            aux = false;
            Boolean.TryParse(GestorConfiguracoes.GetGestor().Configuracoes["localNetworkUpdate"], out aux);
            //Carrega se a atualização do Admin será feita via rede local
            chkViaRedeLocal.Checked = aux;

            //Carrega o nome de computador que contem o compartilhamento com pasta de atualizações
            txtNomeComputador.Text = GestorConfiguracoes.GetGestor().Configuracoes["computerName"];

            aux = false;
            // Checking this button unchecks rbtAutoDetectarProxy, and its handler enables
            // grpConfig. When aux is false, the auto-detect button checked in the designer stays
            // selected.
            Boolean.TryParse(GestorConfiguracoes.GetGestor().Configuracoes["useProxy"], out aux);
            //Carrega issos usar ou não o proxy
            rbtUsarConfigProxy.Checked = aux;

            //Carrega endereço do proxy
            txtEnderecoProxy.Text = GestorConfiguracoes.GetGestor().Configuracoes["ProxyAddress"];
            //Carrega porta do proxy
            txtPortaProxy.Text = GestorConfiguracoes.GetGestor().Configuracoes["ProxyPort"];

            aux = false;
            // When aux is true, the CheckedChanged handler enables the user and password boxes.
            Boolean.TryParse(GestorConfiguracoes.GetGestor().Configuracoes["ProxyAuthentication"], out aux);
            //Carrega issos usar ou não autenticação no proxy
            chkAutenticarProxy.Checked = aux;

            //Carrega usuário do proxy
            txtUsuarioProxy.Text = GestorConfiguracoes.GetGestor().Configuracoes["ProxyUser"];
            //Carrega senha do proxy
            txtSenhaProxy.Text = GestorConfiguracoes.GetGestor().Configuracoes["ProxyPassword"];

        }

        /// <summary>
        /// Salva configurações no arquivo MelreNia.exe.config
        /// </summary>
        private void SalvarConfiguracoes()
        {
            // If no period button is checked, daily ("1") is saved. The day values here must match
            // the ones CarregarConfiguracoes compares against.
            string intervalo = "1";

            //Retorna para configuração o intervalo selecionado
            if (rbtSemanal.Checked)
                intervalo = "7";
            else if (rbtQuinzenal.Checked)
                intervalo = "15";
            else if (rbtMensal.Checked)
                intervalo = "30";
            //Adiciona configuração de intervalo de atualização no arquivo MelreNia.config
            GestorConfiguracoes.GetGestor().Configuracoes.Add("interval", intervalo);

            //Adiciona configuração de atualização da fábrica no arquivo MelreNia.config
            GestorConfiguracoes.GetGestor().Configuracoes.Add("checkFactoryUpdate",
                chkFabrica.Checked.ToString());

            //Adiciona configuração se esse computador será o servidor de arquivos
            GestorConfiguracoes.GetGestor().Configuracoes.Add("isServer", chkTornarServidor.Checked.ToString());

            //Se a opção de ser servidor de arquivos foi setada cria o compartilhamento local
            if (chkTornarServidor.Checked)
            {
                //Cria compartilhamento na rede local com o Admin
                GestorCompartilhamento.GetGestor().CriarCompartilhamento(new DirectoryInfo(Path.GetFullPath(Application.StartupPath)).Parent.Parent.FullName);
            }
            else
            {
                //Remove o compartilhamento local
                GestorCompartilhamento.GetGestor().RemoverCompartilhamento();
            }


            //Adiciona configuração que determina que a atualização será  feita via rede local
            GestorConfiguracoes.GetGestor().Configuracoes.Add("localNetworkUpdate", chkViaRedeLocal.Checked.ToString());

            //Adiciona configuração para carregar o nome de computador que contem o compartilhamento
            //com pasta de atualizações.
            GestorConfiguracoes.GetGestor().Configuracoes.Add("computerName", txtNomeComputador.Text);
            
            //Adiciona configuração para indicar se serão ou não usadas as configurações do proxy
            GestorConfiguracoes.GetGestor().Configuracoes.Add("useProxy", rbtUsarConfigProxy.Checked.ToString());

            // The proxy fields are stored even when useProxy is false, so reopening the window
            // shows them again.
            GestorConfiguracoes.GetGestor().Configuracoes.Add("ProxyAddress", txtEnderecoProxy.Text);
            GestorConfiguracoes.GetGestor().Configuracoes.Add("ProxyPort", txtPortaProxy.Text);
            GestorConfiguracoes.GetGestor().Configuracoes.Add("ProxyAuthentication", chkAutenticarProxy.Checked.ToString());
            GestorConfiguracoes.GetGestor().Configuracoes.Add("ProxyUser", txtUsuarioProxy.Text);
            GestorConfiguracoes.GetGestor().Configuracoes.Add("ProxyPassword", txtSenhaProxy.Text);
            
            //Salva configurações no arquivo MelreNia.config 
            GestorConfiguracoes.GetGestor().SalvarConfiguracoes();

        }
        /// <summary>
        /// Evento disparado quando o usuário clica em OK, salva as configurações no arquivo de
        /// cofiguration e fecha o formulário
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor on every exit, including the early returns
            // after a validation message.
            try
            {
                //Se foi informado que a conexão será através do proxy
                if (rbtUsarConfigProxy.Checked)
                {
                    //Cria um WebProxy com o endereço informado, caso falhe mostra uma mensagem de erro
                    try
                    {
                        // The object is only built to validate the address. The WebProxy
                        // constructor throws when the text is not a valid URI, and the object is
                        // then dropped.
                        System.Net.WebProxy proxy = new System.Net.WebProxy(txtEnderecoProxy.Text);
                    }
                    catch
                    {
                        MessageBox.Show(Tradutor.GetTradutor().Traduzir("msg_text_invalidProxyAddress"),
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // Returning leaves the window open with nothing saved.
                        return;
                    }

                    //Tenta converter a porta do proxy para inteiro, caso falhe mostra uma mensagem
                    //de erro.
                    try
                    {
                        // Convert.ToInt32 throws FormatException for empty or non-numeric text,
                        // and OverflowException for values outside the Int32 range. Either case
                        // shows the invalid-port message.
                        Convert.ToInt32(txtPortaProxy.Text);
                    }
                    catch
                    {
                        MessageBox.Show(Tradutor.GetTradutor().Traduzir("msg_text_invalidProxyPort"),
                                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The wait cursor is set only after the fast proxy checks, ahead of the share
                // lookup on the network.
                this.Cursor = Cursors.WaitCursor;

                //Se o marcado atualizar pela rede local, verifica se o nome informado é válido
                //caso o nome informado não seja válido, solicita a informação do um novo nome.
                if (chkViaRedeLocal.Checked)
                {
                    // Disabling the form and pumping messages paints the wait cursor and the
                    // disabled state before the blocking share lookup. It also stops clicks from
                    // reaching the form during the lookup.
                    this.Enabled = false;
                    Application.DoEvents();
                    // An empty name short-circuits, so the share lookup runs only for a non-empty
                    // name.
                    if (string.IsNullOrEmpty(txtNomeComputador.Text) ||
                        !GestorCompartilhamento.GetGestor().CompartilhamentoExiste(
                        txtNomeComputador.Text))
                    {
                        // The form is enabled again before the message box, so the user can
                        // correct the name. On the success path it stays disabled until Close.
                        this.Enabled = true;
                        MessageBox.Show(Tradutor.GetTradutor().Traduzir("msg_text_youMustEnterValidServerName"),
                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Focusing and selecting the name lets the user type over it directly.
                        txtNomeComputador.Focus();
                        txtNomeComputador.SelectAll();
                        return;
                    }
                }

                //Salva configurações no MelreNia
                SalvarConfiguracoes();
                //Fecha a janela de configuração
                this.Close();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Evento disparado quando o usuário clica em Cancelar, fecha o formulário sem salvar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Evento disparado quando o marcado atualizar pela rede local é marcado e desmarcado.
        /// A função habilita o groupBox que contém as opções para atualização da rede local
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkViaRedeLocal_CheckedChanged(object sender, EventArgs e)
        {
            grpAtualizacaoRedeLocal.Enabled = true;
        }


        private void btnProcurarComputadores_Click(object sender, EventArgs e)
        {
            frmProcurarComputadores frm = new frmProcurarComputadores();
            // Cancel keeps the current name. Any other result copies the chosen computer name.
            if (frm.ShowDialog() == DialogResult.Cancel)
                return;
            txtNomeComputador.Text = frm.NomeComputador;

        }

        private void chkUsarServidorConteudo_CheckedChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Evento que habilita os campos de usuário e senha do proxy caso o chackbox
        /// de autenticar for marcado.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAutenticarProxy_CheckedChanged(object sender, EventArgs e)
        {
            // This chained assignment keeps the user and password boxes enabled together, always
            // matching the checkbox.
            txtUsuarioProxy.Enabled = txtSenhaProxy.Enabled = chkAutenticarProxy.Checked;
        }
        /// <summary>
        /// //Evento que habilita o grupo de caixas de texto referente a configuração de proxy. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtUsarConfigProxy_CheckedChanged(object sender, EventArgs e)
        {
            // This handler and rbtAutoDetectarProxy_CheckedChanged read the same button. Both fire
            // when the selection moves, and they agree on the outcome.
            grpConfig.Enabled = rbtUsarConfigProxy.Checked;
        }
        /// <summary>
        /// Evento que desabilita o grupo de caixas de texto referente a configuração de proxy.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbtAutoDetectarProxy_CheckedChanged(object sender, EventArgs e)
        {
            // This reads rbtUsarConfigProxy, not this button. Because the two buttons are
            // exclusive, the result is the same.
            grpConfig.Enabled = rbtUsarConfigProxy.Checked;
        }
    }
}
