/*
 * Base identification dialog that collects an ID, a name and, optionally, a description. Its OK
 * button is enabled only when the ID is non-blank and unknown to Indexador, and every shown field
 * is non-blank. One handler, txtID_TextChanged, is wired to all three text boxes. It recomputes
 * the ID colour and the OK state on every edit. MostraDescricao resizes the form and shows or
 * hides the description row, and AssinaturaEvento attaches or detaches that handler. Derived
 * dialogs also get a helper that deletes cached library files and resets the explorer.
 */
using System;
using SymeZa.VSA;
using SymeZa.Utilitarios;
using System.Globalization;
using System.Drawing;

namespace SymeZa.Explorador
{
    public abstract class DialogoIdentificacaoAbstrato : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.Label lblID;
        protected System.Windows.Forms.Button btnOk;
        protected System.Windows.Forms.TextBox txtID;
        protected System.Windows.Forms.Label lblName;
        protected System.Windows.Forms.TextBox txtName;
        protected System.Windows.Forms.TextBox txtDescricao;
        protected System.Windows.Forms.Label lblDescricao;
        protected System.Windows.Forms.Button btnCancelar;

        /// <summary>
        /// Creates the controls. The constructor does not call this, so it must run before
        /// MostraDescricao or AssinaturaEvento are set, because their setters use the controls
        /// created here. OK starts disabled and the description row starts hidden.
        /// </summary>
        protected void InitializeComponent()
        {
            this.lblID = new System.Windows.Forms.Label();
            this.txtID = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.txtDescricao = new System.Windows.Forms.TextBox();
            this.lblDescricao = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblID
            // 
            this.lblID.AutoSize = true;
            this.lblID.Location = new System.Drawing.Point(5, 16);
            this.lblID.Name = "lblID";
            this.lblID.Size = new System.Drawing.Size(15, 16);
            this.lblID.TabIndex = 5;
            this.lblID.Text = "ID";
            // 
            // txtID
            // 
            this.txtID.BackColor = System.Drawing.SystemColors.Window;
            this.txtID.Location = new System.Drawing.Point(69, 14);
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(184, 20);
            this.txtID.TabIndex = 0;
            this.txtID.Text = "";
            this.txtID.TextChanged += new System.EventHandler(this.txtID_TextChanged);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOk.Location = new System.Drawing.Point(95, 92);
            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(5, 40);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(34, 16);
            this.lblName.TabIndex = 6;
            this.lblName.Text = "Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(69, 38);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(184, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "";
            this.txtName.TextChanged += new System.EventHandler(this.txtID_TextChanged);
            // 
            // btnCancelar
            // 
            this.btnCancelar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancelar.Location = new System.Drawing.Point(178, 92);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.TabIndex = 4;
            this.btnCancelar.Text = "Cancelar";
            // 
            // txtDescricao
            // 
            this.txtDescricao.Location = new System.Drawing.Point(69, 62);
            this.txtDescricao.Name = "txtDescricao";
            this.txtDescricao.Size = new System.Drawing.Size(184, 20);
            this.txtDescricao.TabIndex = 2;
            this.txtDescricao.Text = "";
            this.txtDescricao.Visible = false;
            this.txtDescricao.TextChanged += new System.EventHandler(this.txtID_TextChanged);
            // 
            // lblDescricao
            // 
            this.lblDescricao.AutoSize = true;
            this.lblDescricao.Location = new System.Drawing.Point(5, 64);
            this.lblDescricao.Name = "lblDescricao";
            this.lblDescricao.Size = new System.Drawing.Size(55, 16);
            this.lblDescricao.TabIndex = 7;
            this.lblDescricao.Text = "Descrição";
            this.lblDescricao.Visible = false;
            // 
            // DialogoIdentificacaoAbstrato
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(261, 124);
            this.Controls.Add(this.txtDescricao);
            this.Controls.Add(this.lblDescricao);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.lblID);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogoIdentificacaoAbstrato";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holds the result of the last check on a non-blank ID. Clearing the ID leaves it
        /// unchanged, but OK still stays off because the handler also requires a non-blank ID.
        /// </summary>
        public bool ValidouID { get { return m_validouID; } set { m_validouID = value; } }
        private bool m_validouID = new bool();

        /// <summary>
        /// True when the trimmed ID has no path in Indexador, meaning the ID is not yet in use.
        /// </summary>
        public bool IDValido(string id)
        {
            var trimID = id.Trim();
            return Indexador.Instance.ObterCaminho(trimID) == null;
        }

        public bool IDEmBranco(string id)
        {
            id = id.Trim();
            return id.Equals(string.Empty);
        }

        public bool DescricaoEmBranco(string descricao)
        {
            string trimDescricao = descricao.Trim();
            return trimDescricao.Equals(string.Empty);
        }

        public bool NameEmBranco(string name)
        {
            name = name.Trim();
            return name.Equals(string.Empty);
        }

        public ExploradorCtrl Explorador { get { return ExploradorCtrl.GetExploradorCtrl(); } }
        /// <summary>
        /// The setter resizes the form at once, so InitializeComponent must already have run.
        /// </summary>
        public bool MostraDescricao { get { return m_mostraDescricao; } set { m_mostraDescricao = value; MostraOcultaDescricao();} }
        /// <summary>
        /// Each set to true adds one more subscription of the handler to all three boxes, and each
        /// set to false removes one. InitializeComponent already adds the first.
        /// </summary>
        public bool AssinaturaEvento { get { return m_assinaturaEvento; } set { m_assinaturaEvento = value; AssinarEventos(); } }

        private bool m_mostraDescricao = false;
        private bool m_assinaturaEvento = true;

        public DialogoIdentificacaoAbstrato()
        {

        }

        /// <summary>
        /// Example: an ID "Mesa" that already has a path in Indexador turns pink and sets ValidouID
        /// to false, so OK stays off. With MostraDescricao on, OK also needs a non-blank
        /// description.
        /// </summary>
        protected void txtID_TextChanged(object sender, System.EventArgs e)
        {
            if(!this.IDEmBranco(txtID.Text))
            {
                if (this.IDValido(txtID.Text))
                {
                    this.ValidouID = true;
                    txtID.BackColor = System.Drawing.Color.White;
                }
                else
                {
                    this.ValidouID = false;
                    txtID.BackColor = System.Drawing.Color.FromArgb(255, 168, 170);
                }
            }
            else
            {
                // A blank ID only restores the colour and does not touch ValidouID.
                txtID.BackColor = System.Drawing.Color.White;
            }
            if (MostraDescricao)
            {
                this.btnOk.Enabled = !this.DescricaoEmBranco(txtDescricao.Text) && ValidouID && !NameEmBranco(txtName.Text) && !IDEmBranco(txtID.Text);
            }
            else
            {
                this.btnOk.Enabled = ValidouID && !NameEmBranco(txtName.Text) && !IDEmBranco(txtID.Text);
            }
        }

        /// <summary>
        /// Sets the outer Size height, not ClientSize, to 148 or 124. Layout is suspended so the
        /// resize and the visibility changes apply together.
        /// </summary>
        private void MostraOcultaDescricao()
        {
            this.SuspendLayout();
            if (MostraDescricao)
            {
                this.Size = new Size(this.Size.Width, 148);
                lblDescricao.Visible = true;
                txtDescricao.Visible = true;
            }
            else
            {
                this.Size = new Size(this.Size.Width, 124);
                lblDescricao.Visible = false;
                txtDescricao.Visible = false;
            }
            this.ResumeLayout();
        }

        private void AssinarEventos()
        {
            if(!AssinaturaEvento)
            {
                this.txtID.TextChanged -= new System.EventHandler(this.txtID_TextChanged);
                this.txtName.TextChanged -= new System.EventHandler(this.txtID_TextChanged);
                this.txtDescricao.TextChanged -= new System.EventHandler(this.txtID_TextChanged);
            }
            else
            {
                this.txtID.TextChanged += new System.EventHandler(txtID_TextChanged);
                this.txtName.TextChanged += new System.EventHandler(txtID_TextChanged);
                this.txtDescricao.TextChanged += new System.EventHandler(txtID_TextChanged);
            }
        }

        /// <summary>
        /// Deletes each file in the Cache folder under the runtime's PastaLocal whose name contains
        /// "Bibliotecas" in any case. The first failure ends the loop, leaving any later files, and
        /// only constructs a DialogoErro. The finally block resets the explorer whether or not the
        /// deletion worked.
        /// </summary>
        protected void ExcluirResetarCacheBibliotecas()
        {
            var caminhoLocal = VSARuntime.GetRuntime().ObterInstanciaObjeto ("PastaLocal");
            var cacheDestino = System.IO.Path.Combine(caminhoLocal.ToString(), "Cache");
            var dirInfo = new System.IO.DirectoryInfo(cacheDestino);
            try
            {
                foreach (var fileInfo in dirInfo.GetFiles())
                {
                    if (
                        CultureInfo.InvariantCulture.CompareInfo.IndexOf
                            (fileInfo.Name,
                            "Bibliotecas",
                            CompareOptions.IgnoreCase) >= 0)
                    {
                        fileInfo.Delete();
                    }
                }
            }
            catch (Exception erro)
            {
                var dialogoErro = new DialogoErro("Excluindo Cache Bibliotecas", string.Empty, string.Empty, erro, null);
            }
            finally
            {
                Resetar();
            }
        }

        protected void Resetar()
        {
            ExploradorCtrl.Instance.Resetar();
        }

    }
}
