using System;
using SymeZa.Servicos;
using SymeZa.AddIns.Codons;
using SymeZa.AddIns;
using SymeZa.Globalizacao;
using System.Globalization;

namespace SymeZa.Comando
{
    /// <summary>
    /// Comando para executar a aplicação pelo comando.
    /// </summary>
    [IDClasseCodon("ComandoExecutarAplicacao")]
    public class ComandoExecutarAplicacaoCodon : ComandoCodon
    {
        #region m_caminhoExecutavel - Armazena o caminho do Executavel a ser executado
        /// <summary>
        /// Path of the executable to launch, read from the "CaminhoExecutavel" attribute.
        /// </summary>
        [XMLAtributoString("CaminhoExecutavel", "", false)]
        private string m_caminhoExecutavel;
        #endregion

        #region public string CaminhoExecutavel - Expõe a variavel m_caminhoExecutavel
        /// <summary>
        /// Expõe a variavel m_caminhoExecutavel que representa o caminho totak do executavel
        /// </summary>
        public string CaminhoExecutavel
        {
            get
            {
                return this.m_caminhoExecutavel;
            }
            set
            {
                this.m_caminhoExecutavel = value;
            }
        }
        #endregion

        #region public bool EsperarAplicacaoTerminar - Armazena a varíavel do XML - esperarAplicacaoTerminar
        /// <summary>
        /// Bool que armazena a varíavel do XML - esperarAplicacaoTerminar
        /// </summary> 
        public bool EsperarAplicacaoTerminar
        {
            get
            {
                // Any value other than "N" (ignoring case) means wait, including an empty
                // attribute.
                return !(string.Compare(this.m_esperarAplicacaoTerminar, "N", true) == 0);
            }
        }

        [XMLAtributoString("EsperarAplicacaoTerminar", "N")]
        private string m_esperarAplicacaoTerminar = "N";
        #endregion

        /// <summary>
        /// Construtor
        /// </summary>
        public ComandoExecutarAplicacaoCodon()
        {
        }

        /// <summary>
        /// Realiza uma substituição (de forma manual) quando localizar no array de strings o valor %currentLanguage%. Após localizar este valor ele substitui pelo
        /// valor de cultura do idioma atual.
        /// </summary>
        private string[] AjustarParametros()
        {
            // Works on a copy, so the configured parameters keep the placeholder for the next run.
            string[] parametros = this.Parametros.Clone() as string[];

            for (int i = 0; i < parametros.Length; i++)
            {
                if (CultureInfo.InvariantCulture.CompareInfo.IndexOf(parametros[i], "%currentLanguage%", System.Globalization.CompareOptions.IgnoreCase) >= 0)
                {
                    // Replaced with the Id of the language active at the moment of execution, so
                    // each run can pass a different value.
                    parametros[i] = parametros[i].Replace("%currentLanguage%", GestorIdiomas.GetGestorIdiomas().IdiomaAtual.Id);
                }
            }

            return parametros;
        }

        /// <summary>
        /// Sobrepõe o método para excutar o comando
        /// </summary>
        protected override object ExecutarComando()
        {
            ServicoExecutarAplicacao exec = new ServicoExecutarAplicacao();

            exec.CaminhoExecutavel = this.CaminhoExecutavel;
            object o = null;

            exec.Parametros = this.AjustarParametros();

            exec.EsperarAplicacaoTerminar = this.EsperarAplicacaoTerminar;

            // The service's result is cast to bool, so this command yields a bool that negation
            // can act on.
            o = (bool) exec.Executar();

            return o;
        }
    }
}
