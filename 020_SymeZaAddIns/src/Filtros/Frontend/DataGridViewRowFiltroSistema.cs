using System.Windows.Forms;

namespace SymeZa.AddIns.Filtros.Frontend
{
    /// <summary>
    /// A filter's row in FormFiltrosSistema: its three-state check box is the system's override
    /// (on, off, or none, where the distribution decides).
    /// </summary>
    public class DataGridViewRowFiltroSistema : DataGridViewRow
    {
        private string m_filtro;
        private bool? m_estado;

        public string Filtro
        {
            get { return m_filtro; }
        }

        public bool? Estado
        {
            get { return m_estado; }
        }

        public void SetarEstado(string filtro, bool? estado)
        {
            m_filtro = filtro;
            m_estado = estado;
            foreach (DataGridViewCell cell in Cells)
            {
                if (cell.OwningColumn is DataGridViewColumnDistribuicao)
                {
                    cell.Value = estado.HasValue ? (estado.Value ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
                }
            }
        }

        public void AlterarEstado(DataGridViewCell cell)
        {
            if (!(cell.OwningColumn is DataGridViewColumnDistribuicao))
            {
                return;
            }
            if (CheckState.Checked.Equals(cell.Value) || true.Equals(cell.Value))
            {
                m_estado = true;
            }
            else if (CheckState.Unchecked.Equals(cell.Value) || false.Equals(cell.Value))
            {
                m_estado = false;
            }
            else
            {
                m_estado = null;
            }
        }

        public override object Clone()
        {
            DataGridViewRowFiltroSistema row = (DataGridViewRowFiltroSistema)base.Clone();
            row.m_filtro = m_filtro;
            row.m_estado = m_estado;
            return row;
        }
    }
}
