/*
 * Keeps one context menu in a static property shared across the process; it is null until some
 * caller assigns it.
 */
using System.Windows.Forms;

namespace SymeZa.Explorador.FrontEnd
{
    public class MenuContextoEditarEntidade
    {
        static ContextMenuStrip m_contextMenuEditarEntidade;

        public static ContextMenuStrip ContextMenuEditarEntidade
        {
            get { return MenuContextoEditarEntidade.m_contextMenuEditarEntidade; }
            set { MenuContextoEditarEntidade.m_contextMenuEditarEntidade = value; }
        }
    }
}
