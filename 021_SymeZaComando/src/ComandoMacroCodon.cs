#region Miscelanea

using System.Collections;

#endregion

namespace SymeZa.Comando
{
    /// <summary>
    /// Define uma macro de comando, executando uma macro na pasta comandos de macros do programa. 
    /// </summary>
    [SymeZa.AddIns.Codons.IDClasseCodon("comandoMacro")]
    public class ComandoMacroCodon : ComandoAbstrato
    {
        #region Construtores

        public ComandoMacroCodon()
        {
        }

        #endregion

        #region Sobreposição

        protected override object ExecutarComando()
        {
            // Execution goes to the macro host, which also received this macro at registration.
            return ComandoMacroHost.GetComandoMacroHost().ExecutarComandoMacro(this);
        }

        /// <summary>
        /// Runs the macro only once per block execution. The history maps a host function name to
        /// the first macro that ran under it.
        /// </summary>
        public void ExecutaComHistorico(Hashtable historico)
        {
            // Verifica se na tabela de macros já visitadas, 
            // esta macro já foi executada
            if (historico[NomeFuncaoHost] != null)
            {
                // Pega o comando Macro executado e mantem o resultado.
                ComandoMacroCodon macro = historico[NomeFuncaoHost] as ComandoMacroCodon;
                // A repeat does not run the macro again. It copies the earlier result and still
                // raises the executed event, so listeners see the same value.
                UltimoResultado = macro.UltimoResultado;

                DispararEventoAoExecutar();
            }
            else
            {
                // Caso não tenha sido executada, executa-a
                Executa();

                // E coloca o nome da macro como executada
                historico.Add(NomeFuncaoHost, this);
            }
        }

        #endregion

        #region Atributos

        [SymeZa.AddIns.XMLAtributoString("macro", "")]
        private string m_macro = null;

        [SymeZa.AddIns.XMLAtributoString("prerequisito", "")]
        private string m_preRequisito = null;

        private string m_nomeFuncaoHost = null;

        #endregion

        #region Propriedades

        /// <summary>
        /// Nome da macro a ser chamada/executada.
        /// </summary>
        public string Macro
        {
            get { return m_macro; }
            set { m_macro = value; }
        }

        /// <summary>
        /// Pré-Requisito de execução da macro.
        /// </summary>
        public string PreRequisito
        {
            get { return m_preRequisito; }
            set { m_preRequisito = value; }
        }

        internal string IdentificadorGeral
        {
            // Both values must be non-null here. The XML defaults of "" keep them so. For example,
            // " Abrir " with "X" gives "5:AbrirX".
            get { return Macro.Trim().Length + ":" + Macro.Trim() + PreRequisito.Trim(); }
        }

        internal string NomeFuncaoHost
        {
            get { return m_nomeFuncaoHost; }
            set { m_nomeFuncaoHost = value; }
        }

        #endregion

        #region Sobreposições

        protected override void AoTerminarInicializacao()
        {
            base.AoTerminarInicializacao();
            // Registration happens after the base initialization, so the attributes are already
            // read when the host sees this macro.
            ComandoMacroHost.GetComandoMacroHost().RegistrarComandoMacro(this);
        }

        #endregion
    }
}
