/*
 * Defines the base command that every step of a run derives from, plus an IO variant that adds
 * source, destination, overwrite and recursion settings. The runner calls Executar on each command
 * in order and treats a false result as a failure. ExecutarEmCasoDeFalha decides whether a command
 * still runs after an earlier one has failed.
 */
namespace SymeZa.ExecutorDeComandos
{
	public 	abstract class 	ComandoAbstrato {

        #region Propriedades

        public bool ExecutarEmCasoDeFalha {
            get { return m_executarEmCasoDeFalha; }
            set { m_executarEmCasoDeFalha = value; }
        }

        public string Titulo {
            get { return m_titulo; }
            set { m_titulo = value; }
        }
        #endregion

        #region Campos

        /// <summary>
        /// Defaults to true, so a command runs even after an earlier failure unless a caller clears
        /// this.
        /// </summary>
        private bool m_executarEmCasoDeFalha = true;
        private string m_titulo = string.Empty;

        #endregion

        #region Métodos
        /// <summary>
        /// The base result is always true; overrides either start from it or return their own
        /// outcome.
        /// </summary>
        public virtual bool Executar() {
            return true;
        }
        #endregion
    }

	
	public 	class 	ComandoIOAbstrato : ComandoAbstrato {
		
		private bool 	m_sobrescrever = true;
		
		private bool 	m_recursivo = 	true;
		
		private string 	m_origem;
		
		private string 	m_destino;

        /// <summary>
        /// These properties are virtual so subclasses can pin values and ignore the setters, as the
        /// delete command does.
        /// </summary>
        public virtual string Origem
        {
            get { return m_origem; }
            set { m_origem = value; }
        }

        public virtual string Destino
        {
            get { return m_destino; }
            set { m_destino = value; }
        }

        public virtual bool Sobrescrever
        {
            get { return m_sobrescrever; }
            set { m_sobrescrever = value; }
        }

        public virtual bool Recursivo
        {
            get { return m_recursivo; }
            set { m_recursivo = value; }
        }
    }
}
