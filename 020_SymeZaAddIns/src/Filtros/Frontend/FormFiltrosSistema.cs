/*
 * Shows a grid of filters with their on or off state under the current distribution, lets the user
 * set a per-user state for each one, and writes those states to the user-level repository when OK
 * is clicked. The constructor builds the controls, reads the current distribution, adds the
 * distribution column to the grid and then translates every caption. On Load, the Filtros property
 * is filled lazily and one row is written per filter. Cell edits are passed to the row objects,
 * and SalvarEstados reads the rows back into the repository.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SymeZa.Globalizacao;
using SymeZa.Repositorio;

namespace SymeZa.AddIns.Filtros.Frontend
{
    public class FormFiltrosSistema : Form
    {
        /// <summary>
        /// Repository section and value names, used for both the distribution lookup and the
        /// per-filter states.
        /// </summary>
        private const string REGISTRO = "Registro";
        private const string DISTRIBUICAO = "Distribuicao";
        private const string SYSTEMRESOURCES = "SystemResources";

        private const string TRADUCAO_FORM = "window_filtersSystem_common";
        private const string TRADUCAO_FILTRO = "filters_common";
        /// <summary>
        /// With string.Format this turns, for example, arquivo "window_filtersSystem_common" and
        /// key "wnd_text_ok" into "${window_filtersSystem_common:wnd_text_ok}", which is then
        /// passed to Translator.Translate.
        /// </summary>
        private const string TRADUCAO_FORMAT = "${{{0}:{1}}}";

        private const string TRADUCAO_PREFIXO_DISTRIBUICAO = "wnd_text_";
        private const string TRADUCAO_PREFIXO_DESCRICAO = "wnd_description_";
        private const string TRADUCAO_ATIVO = "wnd_text_actived";

        /// <summary>
        /// Built on first read of Filtros; it depends on DistribuicaoAtual, so it must not be read
        /// before Inicializar has run.
        /// </summary>
        private Dictionary<string, Filtro> m_filtros;
        /// <summary>
        /// Set during Load so that CellValueChanged ignores the values written while the rows are
        /// being filled.
        /// </summary>
        private bool m_carregandoFiltros;
        private Distribuicoes m_distribuicaoAtual;

        private IContainer components;
        private Label lbl_filtersSystem;
        private Label lbl_filters;
        private Button btn_OK;
        private Button btn_cancel;
        private DataGridView dgv_filters;
        private DataGridViewCheckBoxColumn cln_defaultState;
        private DataGridViewTextBoxColumn cln_description;

        public Dictionary<string, Filtro> Filtros
        {
            get
            {
                if (m_filtros == null)
                {
                    m_filtros = PegarFiltros();
                }

                return m_filtros;
            }
        }

        private bool CarregandoFiltros
        {
            get { return m_carregandoFiltros; }
            set { m_carregandoFiltros = value; }
        }

        private Distribuicoes DistribuicaoAtual
        {
            get { return m_distribuicaoAtual; }
            set { m_distribuicaoAtual = value; }
        }

        /// <summary>
        /// A user-level value takes priority over the machine-level one. The parse ignores case,
        /// and an unparsable value falls through to Distribuicoes.Nenhuma, the same result as when
        /// no value is found.
        /// </summary>
        private Distribuicoes PegarDistribuicaoAtual()
        {
            var distribuicao = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.GlobalUsuario, REGISTRO, DISTRIBUICAO);

            if (distribuicao == null)
            {
                distribuicao = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.LocalMaquina, REGISTRO, DISTRIBUICAO);
            }

            if (distribuicao != null)
            {
                try
                {
                    return (Distribuicoes)Enum.Parse(typeof(Distribuicoes), distribuicao.ToString(), true);
                }
                catch
                {
                }
            }

            return Distribuicoes.Nenhuma;
        }

        /// <summary>
        /// InitializeComponent must run first because later steps use dgv_filters. Inicializar must
        /// come before Traduzir, which builds a header from DistribuicaoAtual.
        /// </summary>
        public FormFiltrosSistema()
        {
            InitializeComponent();
            Inicializar();
            Traduzir();
        }

        private void Inicializar()
        {
            DistribuicaoAtual = PegarDistribuicaoAtual();
            InicializarDataGridView();
        }

        private void InicializarDataGridView()
        {
            // The template must be set before rows exist, because the cast in CarregarFiltro and
            // SalvarEstados expects DataGridViewRowFiltroSistema rows.
            dgv_filters.RowTemplate = new DataGridViewRowFiltroSistema();

            var clnActiveFilter = new DataGridViewColumnDistribuicao(DistribuicaoAtual);
            clnActiveFilter.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            clnActiveFilter.HeaderText = TraduzirForm(TRADUCAO_ATIVO);
            clnActiveFilter.Resizable = DataGridViewTriState.False;
            clnActiveFilter.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            clnActiveFilter.ThreeState = true;
            // Index 1 places this column between cln_defaultState and cln_description.
            dgv_filters.Columns.Insert(1, clnActiveFilter);
        }

        private void FormFiltrosSistema_Load(object sender, EventArgs e)
        {
            CarregandoFiltros = true;
            CarregarFiltros();
            CarregandoFiltros = false;
        }

        private Dictionary<string, Filtro> PegarFiltros()
        {
            var filtros = new Dictionary<string, Filtro>();
            foreach (var filtrosPorPlugin in GestorFiltros.GetGestorFiltros().Filtros)
            {

                var filtro = new Filtro();

                var distribuicao = GestorFiltros.GetGestorFiltros().ObterDistribuicoes(filtrosPorPlugin.Key);

                // Bitwise subset test: the result is true only when every flag in
                // DistribuicaoAtual is also in the filter's distribution. For example, current
                // 0b010 with filter 0b110 gives 0b010, so true; with filter 0b100 it gives 0, so
                // false.
                filtro.Distribuicao = (DistribuicaoAtual & distribuicao) == DistribuicaoAtual;

                // Stays null, meaning no per-user choice, unless the stored value is really a
                // bool.
                filtro.Sistema = null;

                var valor = Repositorio.Repositorio.GetRepositorio().ObterValor(eLocalizacaoRegistro.GlobalUsuario, SYSTEMRESOURCES, filtrosPorPlugin.Key);

                if (valor is bool)
                {
                    filtro.Sistema = (bool)valor;
                }

                filtros.Add(filtrosPorPlugin.Key, filtro);
            }

            return filtros;
        }

        private void CarregarFiltros()
        {
            int index = 0;
            // Setting RowCount creates the rows from RowTemplate. They are then filled in
            // dictionary enumeration order, so row i matches the i-th entry.
            dgv_filters.RowCount = this.Filtros.Count;

            foreach (var filtro in Filtros)
            {
                CarregarFiltro(index++, filtro.Key, filtro.Value);
            }
        }

        private void CarregarFiltro(int index, string idFiltro, Filtro filtro)
        {
            dgv_filters[cln_defaultState.Index, index].Value = filtro.Distribuicao;
            dgv_filters[cln_description.Index, index].Value = TraduzirFiltro(TRADUCAO_PREFIXO_DESCRICAO + idFiltro);

            var row = dgv_filters.Rows[index] as DataGridViewRowFiltroSistema;
            row.SetarEstado(idFiltro, filtro.Sistema);
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            SalvarEstados();
            this.Close();
        }

        /// <summary>
        /// A null state deletes the stored value rather than saving it, so PegarFiltros reads it
        /// back as null on the next opening.
        /// </summary>
        private void SalvarEstados()
        {
            foreach (DataGridViewRowFiltroSistema row in dgv_filters.Rows)
            {
                if (row.Estado.HasValue)
                {
                    Repositorio.Repositorio.GetRepositorio().SetarValor(eLocalizacaoRegistro.GlobalUsuario, SYSTEMRESOURCES, row.Filtro, row.Estado);
                }
                else
                {
                    Repositorio.Repositorio.GetRepositorio().RemoverValor(eLocalizacaoRegistro.GlobalUsuario, SYSTEMRESOURCES, row.Filtro);
                }
            }
        }

        private void dgv_filters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (CarregandoFiltros)
            {
                return;
            }

            // Guards against events that arrive when the grid has no rows.
            if (dgv_filters.Rows.Count <= 0)
            {
                return;
            }

            var cell = dgv_filters.Rows[e.RowIndex].Cells[e.ColumnIndex];

            var row = cell.OwningRow as DataGridViewRowFiltroSistema;
            // The row decides how the edited cell changes its own state; the form only forwards
            // the edit.
            row.AlterarEstado(cell);
        }

        /// <summary>
        /// The design-time texts and headers are translation keys, so each is replaced in place by
        /// its translation.
        /// </summary>
        private void Traduzir()
        {
            Traduzir(this);
            Traduzir(lbl_filtersSystem);
            Traduzir(lbl_filters);
            Traduzir(btn_OK);
            Traduzir(btn_cancel);
            Traduzir(cln_description);

            // The header key depends on the current distribution, e.g. "wnd_text_" followed by the
            // enum name.
            cln_defaultState.HeaderText = TraduzirForm(TRADUCAO_PREFIXO_DISTRIBUICAO + DistribuicaoAtual.ToString());
        }

        private void Traduzir(DataGridViewColumn coluna)
        {
            coluna.HeaderText = TraduzirForm(coluna.HeaderText);
        }

        private void Traduzir(Control control)
        {
            control.Text = TraduzirForm(control.Text);
        }

        private string TraduzirForm(string key)
        {
            return Traduzir(TRADUCAO_FORM, key);
        }

        private string TraduzirFiltro(string key)
        {
            return Traduzir(TRADUCAO_FILTRO, key);
        }

        private string Traduzir(string arquivo, string key)
        {
            return Translator.Translate(string.Format(TRADUCAO_FORMAT, arquivo, key));
        }

        /// <summary>
        /// Standard designer disposal of the component container before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The Cancel button has DialogResult.Cancel and is the form's
        /// CancelButton, so it closes the form without saving. OK is the AcceptButton and runs
        /// btn_OK_Click, which saves and then closes.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_filtersSystem = new Label();
            this.lbl_filters = new Label();
            this.btn_OK = new Button();
            this.btn_cancel = new Button();
            this.dgv_filters = new DataGridView();
            this.cln_defaultState = new DataGridViewCheckBoxColumn();
            this.cln_description = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.dgv_filters)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_filtersSystem
            // 
            this.lbl_filtersSystem.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbl_filtersSystem.AutoEllipsis = true;
            this.lbl_filtersSystem.Location = new Point(12, 9);
            this.lbl_filtersSystem.Name = "lbl_filtersSystem";
            this.lbl_filtersSystem.Size = new Size(425, 32);
            this.lbl_filtersSystem.TabIndex = 2;
            this.lbl_filtersSystem.Text = "wnd_text_defineFiltersOfSystem";
            // 
            // lbl_filters
            // 
            this.lbl_filters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbl_filters.AutoEllipsis = true;
            this.lbl_filters.Location = new Point(12, 41);
            this.lbl_filters.Name = "lbl_filters";
            this.lbl_filters.Size = new Size(425, 13);
            this.lbl_filters.TabIndex = 3;
            this.lbl_filters.Text = "wnd_text_filters";
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btn_OK.Location = new Point(281, 252);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new Size(75, 23);
            this.btn_OK.TabIndex = 4;
            this.btn_OK.Text = "wnd_text_ok";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new EventHandler(this.btn_OK_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btn_cancel.DialogResult = DialogResult.Cancel;
            this.btn_cancel.Location = new Point(362, 252);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new Size(75, 23);
            this.btn_cancel.TabIndex = 5;
            this.btn_cancel.Text = "wnd_text_cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // dgv_filters
            // 
            this.dgv_filters.AllowUserToAddRows = false;
            this.dgv_filters.AllowUserToDeleteRows = false;
            this.dgv_filters.AllowUserToResizeColumns = false;
            this.dgv_filters.AllowUserToResizeRows = false;
            this.dgv_filters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgv_filters.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_filters.Columns.AddRange(new DataGridViewColumn[] {
                this.cln_defaultState,
                this.cln_description});
            this.dgv_filters.Location = new Point(12, 57);
            this.dgv_filters.MultiSelect = false;
            this.dgv_filters.Name = "dgv_filters";
            this.dgv_filters.RowHeadersVisible = false;
            this.dgv_filters.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_filters.Size = new Size(425, 189);
            this.dgv_filters.TabIndex = 6;
            this.dgv_filters.CellValueChanged += new DataGridViewCellEventHandler(this.dgv_filters_CellValueChanged);
            // 
            // cln_defaultState
            // 
            this.cln_defaultState.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.cln_defaultState.HeaderText = "";
            this.cln_defaultState.Name = "cln_defaultState";
            this.cln_defaultState.ReadOnly = true;
            this.cln_defaultState.Resizable = DataGridViewTriState.False;
            this.cln_defaultState.Width = 5;
            // 
            // cln_description
            // 
            this.cln_description.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.cln_description.HeaderText = "wnd_text_description";
            this.cln_description.Name = "cln_description";
            this.cln_description.ReadOnly = true;
            // 
            // FormFiltrosSistema
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new Size(449, 287);
            this.Controls.Add(this.dgv_filters);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.lbl_filters);
            this.Controls.Add(this.lbl_filtersSystem);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFiltrosSistema";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "wnd_title_filtersSystem";
            this.Load += new EventHandler(this.FormFiltrosSistema_Load);
            ((ISupportInitialize)(this.dgv_filters)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
