using System.Windows.Forms;

namespace SymeZa.AddIns.Filtros.Frontend
{
    /// <summary>
    /// A filter's row in FormFiltrosDistribuicao: one check box per distribution column.
    /// </summary>
    public class DataGridViewRowFiltroDistribuicoes : DataGridViewRow
    {
        private string m_filtro;
        private Distribuicoes m_distribuicoes;

        public string Filtro
        {
            get { return m_filtro; }
        }

        /// <summary>
        /// Checks the columns of the distributions that the filter is kept for.
        /// </summary>
        public void SetarDistribuicoes(string filtro)
        {
            m_filtro = filtro;
            m_distribuicoes = GestorFiltros.GetGestorFiltros().ObterDistribuicoes(filtro);
            foreach (DataGridViewCell cell in Cells)
            {
                DataGridViewColumnDistribuicao coluna = cell.OwningColumn as DataGridViewColumnDistribuicao;
                if (coluna != null)
                {
                    cell.Value = (m_distribuicoes & coluna.Distribuicao) == coluna.Distribuicao;
                }
            }
        }

        public void AlterarDistribuicoes(DataGridViewCell cell)
        {
            DataGridViewColumnDistribuicao coluna = cell.OwningColumn as DataGridViewColumnDistribuicao;
            if (coluna == null)
            {
                return;
            }
            if (true.Equals(cell.Value))
            {
                m_distribuicoes |= coluna.Distribuicao;
            }
            else
            {
                m_distribuicoes &= ~coluna.Distribuicao;
            }
        }

        public void SalvarDistribuicoes()
        {
            GestorFiltros.GetGestorFiltros().SetarDistribuicoes(m_filtro, m_distribuicoes);
        }

        public override object Clone()
        {
            DataGridViewRowFiltroDistribuicoes row = (DataGridViewRowFiltroDistribuicoes)base.Clone();
            row.m_filtro = m_filtro;
            row.m_distribuicoes = m_distribuicoes;
            return row;
        }
    }
}
