using SymeZa.ExecutorDeComandos;

namespace SymeZa.Servicos
{
    /// <summary>
    /// Starts a program with its parameters, waiting for it to end when asked: the command
    /// executor's ComandoExecutarArquivo under the names that the command codons use.
    /// </summary>
    public class ServicoExecutarAplicacao : ComandoExecutarArquivo
    {
        private string[] m_parametros;

        public string CaminhoExecutavel
        {
            get { return Arquivo; }
            set { Arquivo = value; }
        }

        /// <summary>
        /// Passed to the program separated by spaces.
        /// </summary>
        public new string[] Parametros
        {
            get { return m_parametros; }
            set
            {
                m_parametros = value;
                base.Parametros = value == null ? null : string.Join(" ", value);
            }
        }

        public bool EsperarAplicacaoTerminar
        {
            get { return EsperarEncerramento; }
            set { EsperarEncerramento = value; }
        }
    }
}
