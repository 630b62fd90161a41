/*
 * Base class for codons, the objects built from add-in XML nodes. It holds the data shared by
 * every codon: its box, owner form, path, add-in, extension and child codons. As a service
 * provider it forms a chain. Assigning Filhos makes each child that derives from this class point
 * its ServiceProvider at this instance, so a lookup that fails on a child climbs to its parent and
 * then further up.
 */
using System;
using System.Windows.Forms;

namespace SymeZa.AddIns.Codons
{
    public class CodonAbstrato : ICodon, IServiceProvider
    {
        #region Atributos

        /// <summary>
        /// Caixa do operador.
        /// </summary>
        CodonBox m_codonBox;

        #region Propriedades

        /// <summary>
        /// Obtém a caixa do operador que mantém os dados do operador.
        /// </summary>
        /// <value>A caixa do operador que mantém os dados do operador.</value>
        /// <returns>A caixa do operador que mantém os dados do operador.</returns>
        protected CodonBox CodonBox
        {
            get
            {
                return m_codonBox;
            }
        }
        #endregion

        /// <summary>
        /// Internal, so only code in this assembly fills the box. Subclasses can only read it
        /// through the protected CodonBox property.
        /// </summary>
        internal void SetCodonBox(CodonBox codonBox)
        {
            m_codonBox = codonBox;
        }
        #endregion

        #region Operador
        public CodonAbstrato()
        {
        }

        #endregion

        #region ICodon Membros

        Form m_owner;
        public Form Owner
        {
            get
            {
                return m_owner;
            }
            set
            {
                m_owner = value;
            }
        }
        //**************************************************************************

        //**************************************************************************
        string m_caminho;
        public string Caminho
        {
            get
            {
                return m_caminho;
            }
            set
            {
                m_caminho = value;
            }
        }
        //**************************************************************************

        //**************************************************************************
        AddIn m_addIn;
        public AddIn AddIn
        {
            get
            {
                return m_addIn;
            }
            set
            {
                m_addIn = value;
            }
        }
        //***************************************************************************



        CodonColecao m_filhos;
        public CodonColecao Filhos
        {
            get
            {
                return m_filhos;
            }
            set
            {
                // Assigning the same collection again returns at once and does not walk the
                // children a second time.
                if (value == m_filhos)
                {
                    return;
                }

                m_filhos = value;
                // A null collection links nothing. Children of the previous collection keep this
                // codon as their provider.
                if (m_filhos != null)
                    for (int i = 0; i < m_filhos.Count; i++)
                    {
                        // Only children that derive from CodonAbstrato join the chain. Other
                        // ICodon implementations are left without a parent provider.
                        if (m_filhos[i] is CodonAbstrato)
                        {
                            (m_filhos[i] as CodonAbstrato).ServiceProvider = this;
                        }

                    }
            }
        }
        //**************************************************************************

        //**************************************************************************
        Extensao m_extensao;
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

        /// <summary>
        /// Hook for subclasses; the base version does nothing. Code outside the class reaches it
        /// through InternalAoTerminarInicializacao, because it is protected.
        /// </summary>
        protected virtual void AoTerminarInicializacao()
        {
        }

        internal void InternalAoTerminarInicializacao()
        {
            AoTerminarInicializacao();
        }

        #endregion

        #region IServiceProvider Membros
        /// <summary>
        /// Lookup order: an exact match on this object's runtime type returns the object itself,
        /// then the subclass's Executar_GetService is asked, then the parent provider. A
        /// ControleCodon asked for typeof(ControleCodon) returns itself. Asked for
        /// typeof(CodonAbstrato), it skips the first step because the types are not equal.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == this.GetType())
            {
                return this;
            }

            object service = Executar_GetService(serviceType);
            // The climb stops at the first codon whose ServiceProvider is null and returns null
            // from there.
            if ((service == null) && (this.ServiceProvider != null))
            {
                service = this.ServiceProvider.GetService(serviceType);
            }

            return service;
        }

        IServiceProvider m_serviceProvider;
        public IServiceProvider ServiceProvider
        {
            get
            {
                return m_serviceProvider;
            }
            set
            {
                m_serviceProvider = value;
            }
        }

        /// <summary>
        /// Subclasses override this to supply services. Returning null passes the request on to the
        /// parent.
        /// </summary>
        protected virtual object Executar_GetService(Type serviceType)
        {
            return null;
        }
        #endregion
    }
}
