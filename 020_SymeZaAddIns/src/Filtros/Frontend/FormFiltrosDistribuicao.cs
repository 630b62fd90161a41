/*
 * Shows a dialog grid with one row per filter known to GestorFiltros and one column per
 * Distribuicoes value except Nenhuma, where the user edits each filter's distributions and marks
 * filters for removal. The constructor builds the controls, adds the distribution columns and
 * translates the designer texts. Rows are filled on Load. Edits and removals stay local until OK,
 * which removes the marked filters through GestorFiltros, tells each remaining row to save, then
 * closes. Cancel closes without either step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using SymeZa.Globalizacao;
using SymeZa.Componentes;

namespace SymeZa.AddIns.Filtros.Frontend
{
  public class FormFiltrosDistribuicao : Form
  {
    private const String TRADUCAO_FORM = "window_filtersDistributions_common";
    private const String TRADUCAO_FILTRO = "filters_common";
    /// <summary>
    /// Doubled braces are literal, so file "filters_common" and key "wnd_description_x" format to
    /// "${filters_common:wnd_description_x}", the string handed to Translator.
    /// </summary>
    private const String TRADUCAO_FORMAT = "${{{0}:{1}}}";

    private const String TRADUCAO_PREFIXO_DISTRIBUICAO = "wnd_text_";
    private const String TRADUCAO_PREFIXO_DESCRICAO = "wnd_description_";

    private const String TRADUCAO_PERGUNTA_REMOVER_FILTRO = "wnd_text_removeFilterQuestion";

    private const String CAMINHO_ICONE_REMOVER = "SymeZa.AddIns.Filtros.Frontend.Icones.excluir.ico";

    private IContainer components;
    private Label lbl_filtersDistributions;
    private Label lbl_filters;
    private Button btn_OK;
    private Button btn_cancel;
    private DataGridView dgv_filters;
    private DataGridViewTextBoxColumn cln_description;
    private ToolStrip tspMain;
    private ToolStripButton tsbRemove;

    /// <summary>
    /// Keys of filters removed from the grid but not yet from GestorFiltros. It stays null until
    /// the first removal, and RemoverFiltros reads the field directly so it treats null as nothing
    /// removed.
    /// </summary>
    private List<String> m_filtrosRemovidos;
    
    /// <summary>
    /// True only while CarregarFiltros runs, so cell values written during loading are not sent to
    /// AlterarDistribuicoes as if the user had changed them.
    /// </summary>
    private bool CarregandoFiltros {get;set;}

    private List<String> FiltrosRemovidos
    {
      get
      {
        if (m_filtrosRemovidos == null)
        {
          m_filtrosRemovidos = new List<string>();
          return m_filtrosRemovidos;
        }

        return m_filtrosRemovidos;
      }
    }
    
    public FormFiltrosDistribuicao()
    {
      InitializeComponent();

      // Distribution columns get translated headers as they are added, so Traduzir only needs to
      // handle the texts set in InitializeComponent.
      Inicializar();
      Traduzir();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.lbl_filtersDistributions = new Label();
      this.lbl_filters = new Label();
      this.btn_OK = new Button();
      this.btn_cancel = new Button();
      this.dgv_filters = new DataGridView();
      this.cln_description = new DataGridViewTextBoxColumn();
      this.tspMain = new ToolStrip();
      this.tsbRemove = new ToolStripButton();
      ((ISupportInitialize)(this.dgv_filters)).BeginInit();
      this.tspMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // lbl_filtersDistributions
      // 
      this.lbl_filtersDistributions.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lbl_filtersDistributions.AutoEllipsis = true;
      this.lbl_filtersDistributions.Location = new Point(12, 9);
      this.lbl_filtersDistributions.Name = "lbl_filtersDistributions";
      this.lbl_filtersDistributions.Size = new Size(588, 32);
      this.lbl_filtersDistributions.TabIndex = 2;
      this.lbl_filtersDistributions.Text = "wnd_text_defineFiltersByDistributions";
      // 
      // lbl_filters
      // 
      this.lbl_filters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lbl_filters.AutoEllipsis = true;
      this.lbl_filters.Location = new Point(12, 41);
      this.lbl_filters.Name = "lbl_filters";
      this.lbl_filters.Size = new Size(588, 13);
      this.lbl_filters.TabIndex = 3;
      this.lbl_filters.Text = "wnd_text_filters";
      // 
      // btn_OK
      // 
      this.btn_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.btn_OK.Location = new Point(444, 298);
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
      this.btn_cancel.Location = new Point(525, 298);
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
      this.dgv_filters.Columns.AddRange(new DataGridViewColumn[] { this.cln_description });
      this.dgv_filters.Location = new Point(12, 57);
      this.dgv_filters.MultiSelect = false;
      this.dgv_filters.Name = "dgv_filters";
      this.dgv_filters.RowHeadersVisible = false;
      this.dgv_filters.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.dgv_filters.Size = new Size(588, 235);
      this.dgv_filters.TabIndex = 6;
      this.dgv_filters.CellValueChanged += new DataGridViewCellEventHandler(this.dgv_filters_CellValueChanged);
      // 
      // cln_description
      // 
      this.cln_description.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.cln_description.HeaderText = "wnd_text_description";
      this.cln_description.Name = "cln_description";
      this.cln_description.ReadOnly = true;
      // 
      // tspMain
      // 
      this.tspMain.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.tspMain.Dock = DockStyle.None;
      this.tspMain.GripStyle = ToolStripGripStyle.Hidden;
      this.tspMain.Items.AddRange(new ToolStripItem[] { this.tsbRemove });
      this.tspMain.Location = new Point(577, 29);
      this.tspMain.Name = "tspMain";
      this.tspMain.Size = new Size(26, 25);
      this.tspMain.TabIndex = 7;
      this.tspMain.Text = "toolStrip1";
      // 
      // tsbRemove
      // 
      this.tsbRemove.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.tsbRemove.ImageTransparentColor = Color.Magenta;
      this.tsbRemove.Name = "tsbRemove";
      this.tsbRemove.Size = new Size(23, 22);
      this.tsbRemove.Text = "wnd_text_removeFilter";
      this.tsbRemove.Click += new EventHandler(this.tsbRemove_Click);
      // 
      // FormFiltrosDistribuicao
      // 
      this.AcceptButton = this.btn_OK;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btn_cancel;
      this.ClientSize = new Size(612, 333);
      this.Controls.Add(this.tspMain);
      this.Controls.Add(this.dgv_filters);
      this.Controls.Add(this.btn_cancel);
      this.Controls.Add(this.btn_OK);
      this.Controls.Add(this.lbl_filters);
      this.Controls.Add(this.lbl_filtersDistributions);
      this.MinimizeBox = false;
      this.Name = "FormFiltrosDistribuicao";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "wnd_title_filtersDistributions";
      this.Load += new EventHandler(this.FormFiltrosDistribuicao_Load);
      ((ISupportInitialize)(this.dgv_filters)).EndInit();
      this.tspMain.ResumeLayout(false);
      this.tspMain.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private void Inicializar()
    {
      InicializarDataGridView();
      InicializarToolbar();
    }

    private void InicializarToolbar()
    {
      tspMain.Renderer = new MovementCtrl.NoToolStripRenderer();
      // The manifest name must match the embedded icon's namespace path exactly, or the stream
      // cannot be read.
      tsbRemove.Image = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(CAMINHO_ICONE_REMOVER));
    }
    
    private void InicializarDataGridView()
    {
      // Set before any row exists, so rows created by RowCount in CarregarFiltros are
      // DataGridViewRowFiltroDistribuicoes, which later casts rely on.
      dgv_filters.RowTemplate = new DataGridViewRowFiltroDistribuicoes();
      foreach (Distribuicoes distribuicao in Enum.GetValues(typeof(Distribuicoes)))
      {
        if (distribuicao == Distribuicoes.Nenhuma)
        {
          continue;
        }

        AdicionarColuna(distribuicao);
      }
    }

    private void AdicionarColuna(Distribuicoes distribuicao)
    {
      DataGridViewColumnDistribuicao column = new DataGridViewColumnDistribuicao(distribuicao);
      // For example, a value named X gets its header from key "wnd_text_X" in the form's
      // translation file.
      column.HeaderText = TraduzirForm(TRADUCAO_PREFIXO_DISTRIBUICAO + distribuicao);
      // The header's width, fixed: Mono's fill column leaves auto-sized columns out of its share.
      column.Width = TextRenderer.MeasureText(column.HeaderText, dgv_filters.Font).Width + 10;
      column.Resizable = DataGridViewTriState.False;
      column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dgv_filters.Columns.Add(column);
    }

    private void FormFiltrosDistribuicao_Load(object sender, EventArgs e)
    {
      CarregandoFiltros = true;
      CarregarFiltros();
      CarregandoFiltros = false;
    }

    private void CarregarFiltros()
    {
      int i = 0;
      // Setting RowCount creates all rows up front, and row i pairs with the i-th key in
      // enumeration order. For example, three filters give rows 0, 1 and 2.
      dgv_filters.RowCount = GestorFiltros.GetGestorFiltros().Filtros.Count;
      foreach (String filtro in GestorFiltros.GetGestorFiltros().Filtros.Keys)
      {
        CarregarFiltro(i++, filtro);
      }
    }

    private void CarregarFiltro(int index, String filtro)
    {
      dgv_filters[cln_description.Index, index].Value = TraduzirFiltro(TRADUCAO_PREFIXO_DESCRICAO + filtro);
      (dgv_filters.Rows[index] as DataGridViewRowFiltroDistribuicoes).SetarDistribuicoes(filtro);
    }
    
    private void btn_OK_Click(object sender, EventArgs e)
    {
      // Removed rows are already gone from the grid, so the save loop that follows only reaches
      // filters that still exist.
      RemoverFiltros();
      SalvarDistribuicoes();
      Close();
    }

    private void RemoverFiltros()
    {
      if (m_filtrosRemovidos == null)
      {
        return;
      }

      foreach (String filtro in m_filtrosRemovidos)
      {
        GestorFiltros.GetGestorFiltros().RemoverFiltro(filtro);
      }
    }

    private void SalvarDistribuicoes()
    {
      foreach (DataGridViewRowFiltroDistribuicoes row in dgv_filters.Rows)
      {
        row.SalvarDistribuicoes();
      }
    }

    private void dgv_filters_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (CarregandoFiltros)
      {
        return;
      }

      // Skips the event when the grid has no rows.
      if (dgv_filters.Rows.Count <= 0)
      {
        return;
      }
      
      DataGridViewCell cell = dgv_filters.Rows[e.RowIndex].Cells[e.ColumnIndex];
      (cell.OwningRow as DataGridViewRowFiltroDistribuicoes).AlterarDistribuicoes(cell);
    }

    private void tsbRemove_Click(object sender, EventArgs e)
    {
      if (dgv_filters.SelectedRows.Count <= 0)
      {
        return;
      }

      if (RemoverFiltro_Pergutar())
      {
        RemoverFiltro();
      }
    }

    private Boolean RemoverFiltro_Pergutar()
    {
      String msg = TraduzirForm(TRADUCAO_PERGUNTA_REMOVER_FILTRO);
      DialogResult result = MessageBox.Show(this, msg, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
      return (result == DialogResult.Yes);
    }

    private void RemoverFiltro()
    {
      // With MultiSelect off and full-row selection, the selection holds at most one row, so index
      // 0 is that row.
      DataGridViewRowFiltroDistribuicoes row = dgv_filters.SelectedRows[0] as DataGridViewRowFiltroDistribuicoes;
      if (row == null)
      {
        return;
      }

      FiltrosRemovidos.Add(row.Filtro);
      // This only removes the row from the grid. The filter stays in GestorFiltros until OK calls
      // RemoverFiltros.
      dgv_filters.Rows.Remove(row);
    }

    private void Traduzir()
    {
      // Each control's text is taken as a key and replaced by its translation, so this must run
      // only once.
      Traduzir(this);
      Traduzir(lbl_filtersDistributions);
      Traduzir(lbl_filters);
      Traduzir(btn_OK);
      Traduzir(btn_cancel);
      Traduzir(tsbRemove);
      Traduzir(cln_description);
    }

    private void Traduzir(DataGridViewColumn coluna)
    {
      coluna.HeaderText = TraduzirForm(coluna.HeaderText);
    }

    private void Traduzir(ToolStripItem item)
    {
      item.Text = TraduzirForm(item.Text);
    }

    private void Traduzir(Control control)
    {
      control.Text = TraduzirForm(control.Text);
    }

    private String TraduzirForm(String key)
    {
      return Traduzir(TRADUCAO_FORM, key);
    }

    private String TraduzirFiltro(String key)
    {
      return Traduzir(TRADUCAO_FILTRO, key);
    }

    private String Traduzir(String arquivo, String key)
    {
      // Both TraduzirForm and TraduzirFiltro pass through here, differing only in the file name
      // placed before the key.
      return Translator.Translate(String.Format(TRADUCAO_FORMAT, arquivo, key));
    }
  }
}
