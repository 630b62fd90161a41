namespace MelreNia
{
    partial class frmConfiguracoes
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox grpPeriodo;
        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.RadioButton rbtMensal;
        private System.Windows.Forms.RadioButton rbtQuinzenal;
        private System.Windows.Forms.RadioButton rbtSemanal;
        private System.Windows.Forms.RadioButton rbtDiario;
        private System.Windows.Forms.CheckBox chkFabrica;
        private System.Windows.Forms.GroupBox grpRedeLocal;
        private System.Windows.Forms.GroupBox grpAtualizacaoRedeLocal;
        private System.Windows.Forms.CheckBox chkTornarServidor;
        private System.Windows.Forms.Label lblInformeNomeComputador;
        private System.Windows.Forms.Button btnProcurarComputadores;
        private System.Windows.Forms.TextBox txtNomeComputador;
        private System.Windows.Forms.CheckBox chkViaRedeLocal;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tbpMelreNia;
        private System.Windows.Forms.TabPage tbpProxy;
        private System.Windows.Forms.RadioButton rbtAutoDetectarProxy;
        private System.Windows.Forms.GroupBox grpConfig;
        private System.Windows.Forms.RadioButton rbtUsarConfigProxy;
        private System.Windows.Forms.TextBox txtEnderecoProxy;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox txtPortaProxy;
        private System.Windows.Forms.Label lblPortaProxy;
        private System.Windows.Forms.Label lblEnderecoProxy;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label lblSenhaProxy;
        private System.Windows.Forms.TextBox txtSenhaProxy;
        private System.Windows.Forms.Label lblUsuarioProxy;
        private System.Windows.Forms.TextBox txtUsuarioProxy;
        private System.Windows.Forms.GroupBox grpAutenticar;
        private System.Windows.Forms.CheckBox chkAutenticarProxy;



        /// <summary>
        /// Método necessário para suporte ao Designer - não modifique 
        /// o conteúdo deste método com o editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpPeriodo = new System.Windows.Forms.GroupBox();
            this.rbtMensal = new System.Windows.Forms.RadioButton();
            this.rbtQuinzenal = new System.Windows.Forms.RadioButton();
            this.rbtSemanal = new System.Windows.Forms.RadioButton();
            this.rbtDiario = new System.Windows.Forms.RadioButton();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkFabrica = new System.Windows.Forms.CheckBox();
            this.grpRedeLocal = new System.Windows.Forms.GroupBox();
            this.chkViaRedeLocal = new System.Windows.Forms.CheckBox();
            this.grpAtualizacaoRedeLocal = new System.Windows.Forms.GroupBox();
            this.btnProcurarComputadores = new System.Windows.Forms.Button();
            this.txtNomeComputador = new System.Windows.Forms.TextBox();
            this.lblInformeNomeComputador = new System.Windows.Forms.Label();
            this.chkTornarServidor = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbpMelreNia = new System.Windows.Forms.TabPage();
            this.tbpProxy = new System.Windows.Forms.TabPage();
            this.rbtAutoDetectarProxy = new System.Windows.Forms.RadioButton();
            this.rbtUsarConfigProxy = new System.Windows.Forms.RadioButton();
            this.grpConfig = new System.Windows.Forms.GroupBox();
            this.grpAutenticar = new System.Windows.Forms.GroupBox();
            this.chkAutenticarProxy = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.lblSenhaProxy = new System.Windows.Forms.Label();
            this.txtSenhaProxy = new System.Windows.Forms.TextBox();
            this.lblUsuarioProxy = new System.Windows.Forms.Label();
            this.txtUsuarioProxy = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.txtPortaProxy = new System.Windows.Forms.TextBox();
            this.lblPortaProxy = new System.Windows.Forms.Label();
            this.lblEnderecoProxy = new System.Windows.Forms.Label();
            this.txtEnderecoProxy = new System.Windows.Forms.TextBox();
            this.grpPeriodo.SuspendLayout();
            this.grpRedeLocal.SuspendLayout();
            this.grpAtualizacaoRedeLocal.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tbpMelreNia.SuspendLayout();
            this.tbpProxy.SuspendLayout();
            this.grpConfig.SuspendLayout();
            this.grpAutenticar.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPeriodo
            // 
            this.grpPeriodo.Controls.Add(this.rbtMensal);
            this.grpPeriodo.Controls.Add(this.rbtQuinzenal);
            this.grpPeriodo.Controls.Add(this.rbtSemanal);
            this.grpPeriodo.Controls.Add(this.rbtDiario);
            this.grpPeriodo.Location = new System.Drawing.Point(6, 6);
            this.grpPeriodo.Name = "grpPeriodo";
            this.grpPeriodo.Size = new System.Drawing.Size(458, 60);
            this.grpPeriodo.TabIndex = 0;
            this.grpPeriodo.TabStop = false;
            this.grpPeriodo.Text = "Período para atualização automática";
            // 
            // rbtMensal
            // 
            this.rbtMensal.AutoSize = true;
            this.rbtMensal.Location = new System.Drawing.Point(378, 25);
            this.rbtMensal.Name = "rbtMensal";
            this.rbtMensal.Size = new System.Drawing.Size(59, 17);
            this.rbtMensal.TabIndex = 3;
            this.rbtMensal.Text = "Mensal";
            this.rbtMensal.UseVisualStyleBackColor = true;
            // 
            // rbtQuinzenal
            // 
            this.rbtQuinzenal.AutoSize = true;
            this.rbtQuinzenal.Location = new System.Drawing.Point(250, 25);
            this.rbtQuinzenal.Name = "rbtQuinzenal";
            this.rbtQuinzenal.Size = new System.Drawing.Size(72, 17);
            this.rbtQuinzenal.TabIndex = 2;
            this.rbtQuinzenal.Text = "Quinzenal";
            this.rbtQuinzenal.UseVisualStyleBackColor = true;
            // 
            // rbtSemanal
            // 
            this.rbtSemanal.AutoSize = true;
            this.rbtSemanal.Checked = true;
            this.rbtSemanal.Location = new System.Drawing.Point(128, 25);
            this.rbtSemanal.Name = "rbtSemanal";
            this.rbtSemanal.Size = new System.Drawing.Size(66, 17);
            this.rbtSemanal.TabIndex = 1;
            this.rbtSemanal.TabStop = true;
            this.rbtSemanal.Text = "Semanal";
            this.rbtSemanal.UseVisualStyleBackColor = true;
            // 
            // rbtDiario
            // 
            this.rbtDiario.AutoSize = true;
            this.rbtDiario.Location = new System.Drawing.Point(20, 25);
            this.rbtDiario.Name = "rbtDiario";
            this.rbtDiario.Size = new System.Drawing.Size(52, 17);
            this.rbtDiario.TabIndex = 0;
            this.rbtDiario.Text = "Diário";
            this.rbtDiario.UseVisualStyleBackColor = true;
            // 
            // btnCancelar
            // 
            this.btnCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.Location = new System.Drawing.Point(415, 304);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(75, 23);
            this.btnCancelar.TabIndex = 5;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(334, 304);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // chkFabrica
            // 
            this.chkFabrica.AutoSize = true;
            this.chkFabrica.Location = new System.Drawing.Point(6, 237);
            this.chkFabrica.Name = "chkFabrica";
            this.chkFabrica.Size = new System.Drawing.Size(156, 17);
            this.chkFabrica.TabIndex = 3;
            this.chkFabrica.Text = "Verificar atualização fábrica";
            this.chkFabrica.UseVisualStyleBackColor = true;
            // 
            // grpRedeLocal
            // 
            this.grpRedeLocal.Controls.Add(this.chkViaRedeLocal);
            this.grpRedeLocal.Controls.Add(this.grpAtualizacaoRedeLocal);
            this.grpRedeLocal.Controls.Add(this.chkTornarServidor);
            this.grpRedeLocal.Enabled = false;
            this.grpRedeLocal.Location = new System.Drawing.Point(6, 72);
            this.grpRedeLocal.Name = "grpRedeLocal";
            this.grpRedeLocal.Size = new System.Drawing.Size(458, 159);
            this.grpRedeLocal.TabIndex = 2;
            this.grpRedeLocal.TabStop = false;
            this.grpRedeLocal.Text = "Atuliazação via rede local";
            // 
            // chkViaRedeLocal
            // 
            this.chkViaRedeLocal.AutoSize = true;
            this.chkViaRedeLocal.Location = new System.Drawing.Point(19, 57);
            this.chkViaRedeLocal.Name = "chkViaRedeLocal";
            this.chkViaRedeLocal.Size = new System.Drawing.Size(175, 17);
            this.chkViaRedeLocal.TabIndex = 0;
            this.chkViaRedeLocal.Text = "Fazer atualização via rede local";
            this.chkViaRedeLocal.UseVisualStyleBackColor = true;
            this.chkViaRedeLocal.CheckedChanged += new System.EventHandler(this.chkViaRedeLocal_CheckedChanged);
            // 
            // grpAtualizacaoRedeLocal
            // 
            this.grpAtualizacaoRedeLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAtualizacaoRedeLocal.Controls.Add(this.btnProcurarComputadores);
            this.grpAtualizacaoRedeLocal.Controls.Add(this.txtNomeComputador);
            this.grpAtualizacaoRedeLocal.Controls.Add(this.lblInformeNomeComputador);
            this.grpAtualizacaoRedeLocal.Location = new System.Drawing.Point(10, 59);
            this.grpAtualizacaoRedeLocal.Name = "grpAtualizacaoRedeLocal";
            this.grpAtualizacaoRedeLocal.Size = new System.Drawing.Size(442, 82);
            this.grpAtualizacaoRedeLocal.TabIndex = 1;
            this.grpAtualizacaoRedeLocal.TabStop = false;
            // 
            // btnProcurarComputadores
            // 
            this.btnProcurarComputadores.Location = new System.Drawing.Point(245, 47);
            this.btnProcurarComputadores.Name = "btnProcurarComputadores";
            this.btnProcurarComputadores.Size = new System.Drawing.Size(184, 23);
            this.btnProcurarComputadores.TabIndex = 3;
            this.btnProcurarComputadores.Text = "Localizar computadores...";
            this.btnProcurarComputadores.UseVisualStyleBackColor = true;
            this.btnProcurarComputadores.Click += new System.EventHandler(this.btnProcurarComputadores_Click);
            // 
            // txtNomeComputador
            // 
            this.txtNomeComputador.Location = new System.Drawing.Point(20, 49);
            this.txtNomeComputador.Name = "txtNomeComputador";
            this.txtNomeComputador.Size = new System.Drawing.Size(219, 20);
            this.txtNomeComputador.TabIndex = 2;
            // 
            // lblInformeNomeComputador
            // 
            this.lblInformeNomeComputador.AutoSize = true;
            this.lblInformeNomeComputador.Location = new System.Drawing.Point(17, 32);
            this.lblInformeNomeComputador.Name = "lblInformeNomeComputador";
            this.lblInformeNomeComputador.Size = new System.Drawing.Size(255, 13);
            this.lblInformeNomeComputador.TabIndex = 1;
            this.lblInformeNomeComputador.Text = "Informe o nome do computador servidor de arquivos:";
            // 
            // chkTornarServidor
            // 
            this.chkTornarServidor.AutoSize = true;
            this.chkTornarServidor.Location = new System.Drawing.Point(20, 27);
            this.chkTornarServidor.Name = "chkTornarServidor";
            this.chkTornarServidor.Size = new System.Drawing.Size(329, 17);
            this.chkTornarServidor.TabIndex = 0;
            this.chkTornarServidor.Text = "Tornar esse computador servidor de arquivos do SelroLin";
            this.chkTornarServidor.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tbpMelreNia);
            this.tabControl1.Controls.Add(this.tbpProxy);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(478, 284);
            this.tabControl1.TabIndex = 6;
            // 
            // tbpMelreNia
            // 
            this.tbpMelreNia.Controls.Add(this.grpPeriodo);
            this.tbpMelreNia.Controls.Add(this.chkFabrica);
            this.tbpMelreNia.Controls.Add(this.grpRedeLocal);
            this.tbpMelreNia.Location = new System.Drawing.Point(4, 22);
            this.tbpMelreNia.Name = "tbpMelreNia";
            this.tbpMelreNia.Padding = new System.Windows.Forms.Padding(3);
            this.tbpMelreNia.Size = new System.Drawing.Size(470, 258);
            this.tbpMelreNia.TabIndex = 0;
            this.tbpMelreNia.Text = "SelroLin";
            // 
            // tbpProxy
            // 
            this.tbpProxy.Controls.Add(this.rbtAutoDetectarProxy);
            this.tbpProxy.Controls.Add(this.rbtUsarConfigProxy);
            this.tbpProxy.Controls.Add(this.grpConfig);
            this.tbpProxy.Location = new System.Drawing.Point(4, 22);
            this.tbpProxy.Name = "tbpProxy";
            this.tbpProxy.Padding = new System.Windows.Forms.Padding(3);
            this.tbpProxy.Size = new System.Drawing.Size(470, 258);
            this.tbpProxy.TabIndex = 1;
            this.tbpProxy.Text = "Proxy";
            // 
            // rbtAutoDetectarProxy
            // 
            this.rbtAutoDetectarProxy.AutoSize = true;
            this.rbtAutoDetectarProxy.Checked = true;
            this.rbtAutoDetectarProxy.Location = new System.Drawing.Point(27, 11);
            this.rbtAutoDetectarProxy.Name = "rbtAutoDetectarProxy";
            this.rbtAutoDetectarProxy.Size = new System.Drawing.Size(273, 17);
            this.rbtAutoDetectarProxy.TabIndex = 4;
            this.rbtAutoDetectarProxy.TabStop = true;
            this.rbtAutoDetectarProxy.Text = "Detectar automaticamente as configurações de rede";
            this.rbtAutoDetectarProxy.UseVisualStyleBackColor = true;
            this.rbtAutoDetectarProxy.CheckedChanged += new System.EventHandler(this.rbtAutoDetectarProxy_CheckedChanged);
            // 
            // rbtUsarConfigProxy
            // 
            this.rbtUsarConfigProxy.AutoSize = true;
            this.rbtUsarConfigProxy.Location = new System.Drawing.Point(27, 36);
            this.rbtUsarConfigProxy.Name = "rbtUsarConfigProxy";
            this.rbtUsarConfigProxy.Size = new System.Drawing.Size(222, 17);
            this.rbtUsarConfigProxy.TabIndex = 5;
            this.rbtUsarConfigProxy.TabStop = true;
            this.rbtUsarConfigProxy.Text = "Usar as seguintes configurações de proxy";
            this.rbtUsarConfigProxy.UseVisualStyleBackColor = true;
            this.rbtUsarConfigProxy.CheckedChanged += new System.EventHandler(this.rbtUsarConfigProxy_CheckedChanged);
            // 
            // grpConfig
            // 
            this.grpConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpConfig.Controls.Add(this.grpAutenticar);
            this.grpConfig.Controls.Add(this.tableLayoutPanel1);
            this.grpConfig.Enabled = false;
            this.grpConfig.Location = new System.Drawing.Point(7, 38);
            this.grpConfig.Name = "grpConfig";
            this.grpConfig.Size = new System.Drawing.Size(457, 147);
            this.grpConfig.TabIndex = 3;
            this.grpConfig.TabStop = false;
            // 
            // grpAutenticar
            // 
            this.grpAutenticar.Controls.Add(this.chkAutenticarProxy);
            this.grpAutenticar.Controls.Add(this.tableLayoutPanel2);
            this.grpAutenticar.Location = new System.Drawing.Point(20, 59);
            this.grpAutenticar.Name = "grpAutenticar";
            this.grpAutenticar.Size = new System.Drawing.Size(421, 78);
            this.grpAutenticar.TabIndex = 7;
            this.grpAutenticar.TabStop = false;
            // 
            // chkAutenticarProxy
            // 
            this.chkAutenticarProxy.AutoSize = true;
            this.chkAutenticarProxy.Location = new System.Drawing.Point(10, 0);
            this.chkAutenticarProxy.Name = "chkAutenticarProxy";
            this.chkAutenticarProxy.Size = new System.Drawing.Size(74, 17);
            this.chkAutenticarProxy.TabIndex = 0;
            this.chkAutenticarProxy.Text = "Autenticar";
            this.chkAutenticarProxy.UseVisualStyleBackColor = true;
            this.chkAutenticarProxy.CheckedChanged += new System.EventHandler(this.chkAutenticarProxy_CheckedChanged);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Controls.Add(this.lblSenhaProxy, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.txtSenhaProxy, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.lblUsuarioProxy, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.txtUsuarioProxy, 1, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(14, 19);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(246, 52);
            this.tableLayoutPanel2.TabIndex = 6;
            // 
            // lblSenhaProxy
            // 
            this.lblSenhaProxy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblSenhaProxy.AutoSize = true;
            this.lblSenhaProxy.Location = new System.Drawing.Point(3, 32);
            this.lblSenhaProxy.Name = "lblSenhaProxy";
            this.lblSenhaProxy.Size = new System.Drawing.Size(38, 13);
            this.lblSenhaProxy.TabIndex = 12;
            this.lblSenhaProxy.Text = "Senha";
            // 
            // txtSenhaProxy
            // 
            this.txtSenhaProxy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtSenhaProxy.Enabled = false;
            this.txtSenhaProxy.Location = new System.Drawing.Point(52, 29);
            this.txtSenhaProxy.Name = "txtSenhaProxy";
            this.txtSenhaProxy.Size = new System.Drawing.Size(191, 20);
            this.txtSenhaProxy.TabIndex = 8;
            this.txtSenhaProxy.UseSystemPasswordChar = true;
            // 
            // lblUsuarioProxy
            // 
            this.lblUsuarioProxy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblUsuarioProxy.AutoSize = true;
            this.lblUsuarioProxy.Location = new System.Drawing.Point(3, 6);
            this.lblUsuarioProxy.Name = "lblUsuarioProxy";
            this.lblUsuarioProxy.Size = new System.Drawing.Size(43, 13);
            this.lblUsuarioProxy.TabIndex = 11;
            this.lblUsuarioProxy.Text = "Usuário";
            // 
            // txtUsuarioProxy
            // 
            this.txtUsuarioProxy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtUsuarioProxy.Enabled = false;
            this.txtUsuarioProxy.Location = new System.Drawing.Point(52, 3);
            this.txtUsuarioProxy.Name = "txtUsuarioProxy";
            this.txtUsuarioProxy.Size = new System.Drawing.Size(191, 20);
            this.txtUsuarioProxy.TabIndex = 7;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.txtPortaProxy, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblPortaProxy, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblEnderecoProxy, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtEnderecoProxy, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(20, 27);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(421, 26);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // txtPortaProxy
            // 
            this.txtPortaProxy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPortaProxy.Location = new System.Drawing.Point(368, 3);
            this.txtPortaProxy.Name = "txtPortaProxy";
            this.txtPortaProxy.Size = new System.Drawing.Size(50, 20);
            this.txtPortaProxy.TabIndex = 6;
            // 
            // lblPortaProxy
            // 
            this.lblPortaProxy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblPortaProxy.AutoSize = true;
            this.lblPortaProxy.Location = new System.Drawing.Point(330, 6);
            this.lblPortaProxy.Name = "lblPortaProxy";
            this.lblPortaProxy.Size = new System.Drawing.Size(32, 13);
            this.lblPortaProxy.TabIndex = 10;
            this.lblPortaProxy.Text = "Porta";
            // 
            // lblEnderecoProxy
            // 
            this.lblEnderecoProxy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblEnderecoProxy.AutoSize = true;
            this.lblEnderecoProxy.Location = new System.Drawing.Point(3, 6);
            this.lblEnderecoProxy.Name = "lblEnderecoProxy";
            this.lblEnderecoProxy.Size = new System.Drawing.Size(53, 13);
            this.lblEnderecoProxy.TabIndex = 9;
            this.lblEnderecoProxy.Text = "Endereço";
            // 
            // txtEnderecoProxy
            // 
            this.txtEnderecoProxy.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtEnderecoProxy.Location = new System.Drawing.Point(62, 3);
            this.txtEnderecoProxy.Name = "txtEnderecoProxy";
            this.txtEnderecoProxy.Size = new System.Drawing.Size(262, 20);
            this.txtEnderecoProxy.TabIndex = 2;
            // 
            // frmConfiguracoes
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(499, 339);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancelar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfiguracoes";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuração do SelroLin";
            this.grpPeriodo.ResumeLayout(false);
            this.grpPeriodo.PerformLayout();
            this.grpRedeLocal.ResumeLayout(false);
            this.grpRedeLocal.PerformLayout();
            this.grpAtualizacaoRedeLocal.ResumeLayout(false);
            this.grpAtualizacaoRedeLocal.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tbpMelreNia.ResumeLayout(false);
            this.tbpMelreNia.PerformLayout();
            this.tbpProxy.ResumeLayout(false);
            this.tbpProxy.PerformLayout();
            this.grpConfig.ResumeLayout(false);
            this.grpConfig.PerformLayout();
            this.grpAutenticar.ResumeLayout(false);
            this.grpAutenticar.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        /// <param name="disposing">true se for necessário descartar os recursos gerenciados; caso contrário, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
