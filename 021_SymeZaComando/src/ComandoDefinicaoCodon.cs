/*
 * Defines a menu or toolbar command from XML: its translated text, whether it accepts a keyboard
 * shortcut, its current shortcut, and named child codons for the action and for the visible,
 * enabled, checked and pressed states. Executa runs the "acao" child only when the enabled and
 * visible children, if present, last reported true. Setting Atalho raises
 * AtalhoComandoDefinicaoChanged, which GestorAtalhos triggers when it clears removed shortcuts.
 * After initialization the text is translated and interned, and the codon's XML node is released.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using SymeZa.Comando.Atalhos;
using SymeZa.Objetos;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Globalizacao;
using SymeZa.XML;
using SymeZa.VSA;

namespace SymeZa.Comando
{
    [IDClasseCodon("ComandoDefinicao")]
    public class ComandoDefinicaoCodon : CodonAbstrato, IComando
    {
        #region Atributos:

        /// <summary>
        /// Holds the untranslated key from XML until AoTerminarInicializacao replaces it with the
        /// translated text.
        /// </summary>
        [XMLAtributoString("texto", null)] private string m_texto = null;
        private CombinacaoTeclas m_atalho = null;

        [XMLAtributoString("PermiteAtalho", "Y")]
        private string m_permiteAtalho = "Y";

        #endregion

        #region Construtores:

        public ComandoDefinicaoCodon()
        {
        }

        #endregion

        #region Propriedades:

        public string Texto => m_texto;

        /// <summary>
        /// Each of these looks up a child codon by name. A missing child, or one that is not a
        /// ComandoAbstrato, gives null.
        /// </summary>
        public ComandoAbstrato ComandoAcao => Filhos["acao"] as ComandoAbstrato;
        public bool TemComandoAcao => ComandoAcao != null;
        public ComandoAbstrato ComandoVisivel => Filhos["Visivel"] as ComandoAbstrato;
        public bool TemComandoVisivel => ComandoVisivel != null;
        public ComandoAbstrato ComandoHabilitado => Filhos["Habilitado"] as ComandoAbstrato;
        public bool TemComandoHabilitado => ComandoHabilitado != null;
        public ComandoAbstrato ComandoMarcado => Filhos["Marcado"] as ComandoAbstrato;
        public bool TemComandoMarcado => ComandoMarcado != null;
        public ComandoAbstrato ComandoPressionado => Filhos["Pressionado"] as ComandoAbstrato;
        public bool TemComandoPressionado => ComandoPressionado != null;

        public CombinacaoTeclas Atalho
        {
            get => m_atalho;
            // The event fires on every assignment, even when the same value or null is set again.
            set
            {
                m_atalho = value;
                FireAtalhoComandoDefinicaoChanged();
            }
        }

        /// <summary>
        /// Informa se podera receber atalhos de teclas na configuração de atalhos do programa.
        /// Opcionalmente pode ser configurado na tag de definição de comando.
        /// <br/>Valores possíveis:<br/>
        /// N = Não<br/>
        /// Y = Sim
        /// <example>
        /// <definitionComando PermiteAtalho="Y">
        /// <definitionComando PermiteAtalho="N">
        /// <definitionComando >
        /// </example>
        /// </summary>
        public bool PermiteAtalho
        {
            // Only "Y", in any case, allows shortcuts. The XML default is "Y", so a definition
            // without the attribute allows them.
            get => string.Compare(m_permiteAtalho, "Y", StringComparison.OrdinalIgnoreCase) == 0;
            set => m_permiteAtalho = value ? "Y" : "N";
        }

        #endregion

        /// <summary>
        /// Returns null when there is no "icone" child or when that child does not implement
        /// IObjetoIcone.
        /// </summary>
        public Icon ObterIcone()
        {
            if (Filhos["icone"] == null)
                return null;

            if (!(Filhos["icone"] is IObjetoIcone objetoIcone))
                return null;

            return objetoIcone.Icone;
        }

        protected override object Executar_GetService(Type serviceType)
        {
            // A request for ComandoDefinicaoCodon returns this definition itself. Other types go
            // to the attached ServiceProvider when there is one, and otherwise to the base lookup.
            if (serviceType == typeof(ComandoDefinicaoCodon)) return this;

            return ServiceProvider != null ? ServiceProvider.GetService(serviceType) : base.Executar_GetService(serviceType);
        }

        protected override void AoTerminarInicializacao()
        {
            base.AoTerminarInicializacao();

            if (m_texto != null)
            {
                // Interning makes definitions with equal translated text share one string
                // instance.
                m_texto = string.Intern(Translator.Translate(m_texto));
            }

            // Runs last, after the base initialization and the translation have finished using the
            // codon's data.
            CodonBox.DestruirXMLNode();

        }

        #region Eventos:

        public event AtalhoComandoDefinicaoChangedHandler AtalhoComandoDefinicaoChanged;

        private void FireAtalhoComandoDefinicaoChanged()
        {
            AtalhoComandoDefinicaoChanged?.Invoke(this);
        }

        #endregion

        #region Métodos Privados

        private bool PodeExecutar
        {
            get
            {
                if (ComandoAcao == null)
                    return false;

                // A state child that has not run yet has a null last result, which ToBool turns
                // into false, so the command is blocked. The Marcado and Pressionado children
                // never affect execution.
                if (ComandoHabilitado != null && !ToBool(ComandoHabilitado.UltimoResultado))
                    return false;

                if (ComandoVisivel != null && !ToBool(ComandoVisivel.UltimoResultado))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Only a boxed true gives true. Null, false and any non-bool value all give false.
        /// </summary>
        public bool ToBool(object objeto)
        {
            if (objeto == null)
                return false;
            if (!(objeto is bool))
                return false;
            return (bool) objeto;
        }

        #endregion

        /// <summary>
        /// The parameters are not used. A blocked command returns null, and otherwise the action
        /// child's return value is passed back.
        /// </summary>
        public object Executa(params object[] parametros)
        {
            if (!PodeExecutar) return null;

            var retorno = ComandoAcao.Executa();

            return retorno;
        }
    }
}
