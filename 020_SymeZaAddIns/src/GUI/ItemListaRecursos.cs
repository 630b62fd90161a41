/*
 * Wraps an extension for display in a list of resources. The list item's text is the filter id
 * used with GestorFiltros. That id is the extension's Filtro when it is non-empty, and otherwise
 * the extension's ID.
 */
namespace SymeZa.AddIns.GUI
{
    public class ItemListaRecursos
    {
        //**************************************************************************
        private Extensao m_extensao;
        public Extensao Extensao
        {
            get
            {
                return m_extensao;
            }
            set
            {
                m_extensao = value;
            }
        }
        //**************************************************************************
        string m_idFiltro = "";
        public string IDFiltro
        {
            get
            {
                return m_idFiltro;
            }
            set
            {
                m_idFiltro = value;
            }
        }
        //**************************************************************************

        //**************************************************************************
        public ItemListaRecursos(Extensao extensao)
        {
            this.Extensao = extensao;
            // Decided once, here. Changing Extension or its Filtro later does not update IDFiltro.
            // For example, Filtro "" with ID "x" gives "x".
            if (this.Extensao.Filtro != null && this.Extensao.Filtro != "")
            {
                this.IDFiltro = this.Extensao.Filtro; 
            }
            else
            {
                this.IDFiltro = this.Extensao.ID;
            }
        }

        //**************************************************************************

        //**************************************************************************
        public override string ToString()
        {
            // List controls that show items through ToString display the filter id.
            return this.IDFiltro;
        }
        //**************************************************************************   
    }
}
