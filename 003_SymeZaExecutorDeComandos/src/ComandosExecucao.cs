/*
 * Holds one loaded command run: the ordered command list, the window title and a progress flag.
 */
using System.Collections.Generic;

namespace SymeZa.ExecutorDeComandos {
    /// <summary>
    /// Define os comandos que serão executador pelo EXE
    /// </summary>
    public class ComandosExecucao {

        #region Propriedades
        /// <summary>
        /// List order is execution order, because the runner walks the list by index.
        /// </summary>
        public List<ComandoAbstrato> Comandos {
            get { return m_comandos; }
            set { m_comandos = value; }
        }

        public string Titulo {
            get { return m_titulo; }
            set { m_titulo = value; }
        }

        public bool MostrarProgresso {
            get { return m_mostrarProgresso; }
            set { m_mostrarProgresso = value; }
        }
        #endregion

        #region Campos

        /// <summary>
        /// The list starts empty, so a run with no commands executes nothing.
        /// </summary>
        private List<ComandoAbstrato> m_comandos = new List<ComandoAbstrato>();
        private string m_titulo = string.Empty;
        private bool m_mostrarProgresso;

        #endregion
    }
}
