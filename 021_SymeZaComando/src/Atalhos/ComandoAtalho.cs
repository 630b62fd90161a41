/*
 * ComandoAtalho pairs a command definition codon with a key-combination collection that is created
 * on first read, and it re-raises the collection's "added" event through its own event. Two
 * shortcuts name the same command when their codons' extension full paths match, ignoring case.
 * The == operator also requires the two key collections to compare equal. Execution and the
 * assigned shortcut both go through the codon, so AssociarAtalhoAoComandoDefinicao must be called
 * after the combinations are filled. Clone shares the codon but gets a cloned key collection.
 */
using System;
using System.Xml.Serialization;

namespace SymeZa.Comando.Atalhos
{
    /// <summary>
    /// Representa um atalho para um comando recuperado do addin.
    /// </summary>
    public class ComandoAtalho : IComando, ICloneable
    {
        #region Instance

        internal const string ATALHO = "shortcut";
        internal const string COMANDO = "command";
        /// <summary>
        /// Stays null until CombinacoesTeclas is first read or assigned; the getter then creates
        /// the collection and subscribes to it.
        /// </summary>
        CombinacaoTeclasColecao m_combinacoesTeclas;
        ComandoDefinicaoCodon m_comandoDefinicao;
        #endregion

        /// <summary>
        /// Coleção de combinações de teclas.
        /// </summary>
        public CombinacaoTeclasColecao CombinacoesTeclas
        {
            get
            {
                if (m_combinacoesTeclas == null)
                {
                    InicializarCombinacoesTeclas();
                }
                return m_combinacoesTeclas;
            }
            set
            {
                m_combinacoesTeclas = value;
                // Assigning null leaves the field null, so the next read creates a fresh empty
                // collection.
                if (m_combinacoesTeclas != null)
                {
                    AssinarEventosCombinacoesTeclas();
                }
            }
        }

        /// <summary>
        /// Construtor do atalho para comando chamado pelo gerênciador de comando.
        /// </summary>
        public ComandoAtalho()
            : this(null)
        {
        }

        /// <summary>
        /// Construtor do atalho para comando chamado na importação.
        /// </summary>
        /// <param name="comandoDefinicao">Codon para pesquisa.</param>
        public ComandoAtalho(ComandoDefinicaoCodon comandoDefinicao)
        {
            this.ComandoDefinicao = comandoDefinicao;
        }

        public bool MesmoComando(ComandoAtalho comandoAtalho)
        {
            // A shortcut without a codon never counts as the same command, even when compared with
            // itself.
            if (comandoAtalho == null || comandoAtalho.ComandoDefinicao == null)
                return false;
            return MesmoComando(comandoAtalho.ComandoDefinicao.Extensao.CaminhoCompleto);
        }

        public bool MesmoComando(string comando)
        {
            if (ComandoDefinicao == null)
                return false;
            // Case is ignored, so "Menu/Abrir" and "menu/abrir" match.
            return String.Compare(comando, ComandoDefinicao.Extensao.CaminhoCompleto, true) == 0;
        }

        public void AssociarAtalhoAoComandoDefinicao()
        {
            // Reads the fields directly, so it never triggers the lazy creation of the collection.
            if (m_comandoDefinicao == null || m_combinacoesTeclas == null)
                return;

            // Only the first combination becomes the codon's shortcut; an empty collection leaves
            // the codon's Atalho unchanged.
            if (m_combinacoesTeclas.Count > 0)
                m_comandoDefinicao.Atalho = m_combinacoesTeclas[0];
        }

        private void InicializarCombinacoesTeclas()
        {
            this.m_combinacoesTeclas = new CombinacaoTeclasColecao();
            AssinarEventosCombinacoesTeclas();
        }

        #region Combinações teclas

        private void AssinarEventosCombinacoesTeclas()
        {
            // Each call adds one more subscription to the collection currently held.
            this.m_combinacoesTeclas.OnCombinacaoTeclasAdicionada += new OnMudouCombinacoesTeclasHandler(m_combinacoesTeclas_OnCombinacaoTeclasAdicionada);
        }

        private void m_combinacoesTeclas_OnCombinacaoTeclasAdicionada(CombinacaoTeclas combinacaoTeclas)
        {
            DispararEvento(combinacaoTeclas);
        }

        #endregion

        #region Eventos

        public event OnMudouCombinacoesTeclasHandler OnCombinacaoTeclasAdicionada;

        private void DispararEvento(CombinacaoTeclas combinacaoTeclas)
        {
            // Skipped when nothing has subscribed, which avoids invoking a null delegate.
            if (OnCombinacaoTeclasAdicionada != null)
                OnCombinacaoTeclasAdicionada(combinacaoTeclas);
        }
        #endregion

        #region IComando

        public ComandoDefinicaoCodon ComandoDefinicao
        {
            get { return m_comandoDefinicao; }
            set { m_comandoDefinicao = value; }
        }
        #endregion

        #region Override

        public static bool operator ==(ComandoAtalho comandoAtalho1, ComandoAtalho comandoAtalho2)
        {
            // The casts to object keep these null checks from recursively calling this operator.
            if ((object)comandoAtalho1 == null)
                return ((object)comandoAtalho2 == null);
            else if ((object)comandoAtalho2 == null)
                return false;

            // Reading CombinacoesTeclas may create an empty collection on either side. The
            // comparison uses whatever == the collection type defines.
            return (comandoAtalho1.MesmoComando(comandoAtalho2) && comandoAtalho1.CombinacoesTeclas == comandoAtalho2.CombinacoesTeclas);
        }

        public static bool operator !=(ComandoAtalho comandoAtalho1, ComandoAtalho comandoAtalho2)
        {
            return !(comandoAtalho1 == comandoAtalho2);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Objects that are not shortcuts are handed to object's default Equals.
            if (!(obj is ComandoAtalho))
                return base.Equals(obj);
            return (this == obj as ComandoAtalho);
        }
        #endregion

        #region IComando

        /// <summary>
        /// Executa a comando via esse atalho.
        /// </summary>
        public object Executa(params Object[] parametros)
        {
            // With no codon this returns a boxed false and runs nothing.
            if (ComandoDefinicao == null)
                return false;

            return ComandoDefinicao.Executa(parametros);
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            ComandoAtalho retorno = new ComandoAtalho();
            retorno.ComandoDefinicao = this.ComandoDefinicao;
            // The getter ensures there is a collection to clone, and the setter subscribes the new
            // instance to the copy.
            retorno.CombinacoesTeclas = this.CombinacoesTeclas.Clone() as CombinacaoTeclasColecao;
            return retorno;
        }

        #endregion
    }
}
