/*
 * Shows an error in a dialog with a read-only rich text box and three buttons: end the program,
 * continue, or save the shown text to a file. The constructor's flag marks the error as fatal. In
 * that case the title changes and Continuar is disabled. Closing the form by any route then ends
 * the process, through the Closed handler and also in Dispose. On load, the dialog notifies the
 * message manager singleton. The public RTFBox holds the text that Salvar writes out.
 */
namespace SymeZa.Utilitarios
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    internal class FormDialogoErro : Form
    {
        public RichTextBox RTFBox;
        /// <summary>
        /// Set once in the constructor, then read by Dispose and the Closed handler to decide
        /// whether to kill the process.
        /// </summary>
        private bool m_erroFatal;
        private Button btnEncerrar;
        private Button btnContinuar;
        private Button buttonSalvar;
        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// Variavel para as designações do tipo Designer.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Método construtor alterado para que o gestor da jenela atribua propriedades alternativas caso trate-se de um erro fatal 
        /// </summary>
        public FormDialogoErro() : this(false)
        {
        }

        public FormDialogoErro(bool erroFatal)
        {
            // Must run before PersonalizarErroFatal, which changes btnContinuar and would fail if
            // the button had not been created yet.
            InitializeComponent();
            this.m_erroFatal = erroFatal;
            if (this.m_erroFatal)
            {
                this.PersonalizarErroFatal();
            }
        }

        /// <summary>
        /// Método para apenas personalizar a mensagem que está sendo mostrada
        /// </summary>
        private void PersonalizarErroFatal()
        {
            this.Text = "Erro Fatal";
            this.btnContinuar.Enabled = false; // não deixa continuar mais
        }

        /// <summary>
        /// Limpar todos os recurso sem uso
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
                if (this.m_erroFatal) Process.GetCurrentProcess().Kill(); // killing process when the dialog is closed if the error is fatal
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Método necessário para o suporte do Designer – Não altere o conteúdo do método com o editor de códigos.
        /// </summary>
        private void InitializeComponent()
        {
            this.RTFBox = new RichTextBox();
            this.btnEncerrar = new Button();
            this.btnContinuar = new Button();
            this.buttonSalvar = new Button();
            this.saveFileDialog = new SaveFileDialog();
            this.SuspendLayout();
            // 
            // RTFBox
            // 
            this.RTFBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right;
            this.RTFBox.BackColor = SystemColors.Window;
            this.RTFBox.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.RTFBox.Location = new Point(8, 8);
            this.RTFBox.Name = "RTFBox";
            this.RTFBox.ReadOnly = true;
            this.RTFBox.Size = new Size(518, 400);
            this.RTFBox.TabIndex = 0;
            this.RTFBox.Text = "";
            // 
            // btnEncerrar
            // 
            this.btnEncerrar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnEncerrar.FlatStyle = FlatStyle.System;
            this.btnEncerrar.Location = new Point(335, 416);
            this.btnEncerrar.Name = "btnEncerrar";
            this.btnEncerrar.Size = new Size(112, 23);
            this.btnEncerrar.TabIndex = 1;
            this.btnEncerrar.Text = "Encerrar Programa";
            this.btnEncerrar.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnContinuar
            // 
            this.btnContinuar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnContinuar.FlatStyle = FlatStyle.System;
            this.btnContinuar.Location = new Point(453, 416);
            this.btnContinuar.Name = "btnContinuar";
            this.btnContinuar.Size = new Size(75, 23);
            this.btnContinuar.TabIndex = 2;
            this.btnContinuar.Text = "Continuar";
            this.btnContinuar.Click += new System.EventHandler(this.btnContinuar_Click);
            // 
            // buttonSalvar
            // 
            this.buttonSalvar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonSalvar.FlatStyle = FlatStyle.System;
            this.buttonSalvar.Location = new Point(253, 416);
            this.buttonSalvar.Name = "buttonSalvar";
            this.buttonSalvar.Size = new Size(75, 23);
            this.buttonSalvar.TabIndex = 3;
            this.buttonSalvar.Text = "Salvar";
            this.buttonSalvar.Click += new System.EventHandler(this.buttonSalvar_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "Rich Text Format(*.rtf)|*.rtf";
            // 
            // FormDialogoErro
            // 
            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(536, 446);
            this.Controls.Add(this.buttonSalvar);
            this.Controls.Add(this.btnContinuar);
            this.Controls.Add(this.btnEncerrar);
            this.Controls.Add(this.RTFBox);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.Name = "FormDialogoErro";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Erro";
            this.Closed += new System.EventHandler(this.FormDialogoErro_Closed);
            this.KeyDown += new KeyEventHandler(this.FormDialogoErro_KeyDown);
            this.Load += new System.EventHandler(this.FormDialogoErro_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Avisa o gestor de mensagens sobre o erro
        /// </summary>
        private void FormDialogoErro_Load(object sender, System.EventArgs e)
        {
            // Sends an empty text as an Erro-type message, with the Verificar and AbrirJanela
            // behaviours combined as bit flags.
            SymeZa.GestorMensagens.GestorDeMensagens.GetGestorDeMensagens().MostraMensagem("", SymeZa.GestorMensagens.TipoMensagem.Erro, SymeZa.GestorMensagens.Comportamento.Verificar | SymeZa.GestorMensagens.Comportamento.AbrirJanela);
        }

        private void FormDialogoErro_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape goes through Close, so in fatal mode the Closed handler still ends the
            // process.
            if (e.KeyCode == Keys.Escape) this.Close();
        }

        /// <summary>
        /// Por segurança, melhor encerrar o process se o usuario não continuar após o erro
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
                // Kill ends the process at once, so no further closing events or disposal run
                // after it.
                Process.GetCurrentProcess().Kill(); // killing process
        }

        private void btnContinuar_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Abrir tela de salvar arquivo e gravar o que está sendo exibido
        /// </summary>
        private void buttonSalvar_Click(object sender, System.EventArgs e)
        {
            if (this.saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Passing false for append replaces any existing file. The system's default
                // encoding is used.
                StreamWriter out_stream = new StreamWriter(this.saveFileDialog.FileName, false, Encoding.Default);
                // Writes the box's Text property, so only the plain characters are saved and the
                // RTF formatting is not.
                out_stream.Write(this.RTFBox.Text);
                out_stream.Flush();
                out_stream.Close();
            }
        }

        private void FormDialogoErro_Closed(object sender, System.EventArgs e)
        {
            // Reuses the Encerrar handler, so a fatal dialog ends the process however it was
            // closed.
            if (this.m_erroFatal) this.btnOk_Click(sender, e);
        }
    }
}
