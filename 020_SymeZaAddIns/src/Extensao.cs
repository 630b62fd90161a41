/*
 * Each node in the tree of extension points holds an id, a parent link and lazily created children
 * and add-in lists. It can also hold ordering hints, a filter and a plugin name read from XML
 * attributes, and an optional codon box. CaminhoCompleto rebuilds the node's slash path by walking
 * up the parents. Codon starts the box on first access.
 */
using SymeZa.AddIns.Codons;

namespace SymeZa.AddIns
{
    /// <summary>
    /// Summary description for Extensao.
    /// </summary>
    public class Extensao
    {
        [XMLAtributoArrayString("antesde",null,false)]
        string[] m_antesDe;
        [XMLAtributoArrayString("depoisde", null, false)]
        string[] m_depoisDe;
        
        Extensao m_parent;
        string m_id;
        ExtensaoColecao m_filhos;
        AddInColecao m_addIns;
        ICodonBox m_codonBox;

        /// <summary>
        /// Empty string means no filter or plugin; GestorAddIns tests these with
        /// String.IsNullOrEmpty before applying them.
        /// </summary>
        [XMLAtributoString("filtro", "", false)]
        string m_filtro = "";
        [XMLAtributoString("plugin", "", false)]
        string m_plugin = "";

        private Extensao()
        {
        }

        public Extensao(string id):this()
        {
            m_id = Str.Intern(id);
        }
        
		public Extensao Parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				m_parent = value;
			}
		}

		public string CaminhoCompleto
		{
			get
			{
                Extensao extensao = this;
				string caminho = "";
                // Walks from this node up to the root, prepending each id. Nodes with a null or
                // empty id, such as the root created with "", add nothing, so root → "Menu" →
                // "Arquivo" gives "/Menu/Arquivo".
                for (; extensao != null; extensao = extensao.Parent)
                {
                    if ((extensao.ID != null) && (extensao.ID != ""))
                    {
                        caminho = '/' + extensao.ID + caminho;
                    }
                }
                return caminho;
			}
		}

		public string ID
		{
			get
			{
                return m_id;
			}
		}

		public string[] AntesDe
		{
            get
            {
                return m_antesDe;
            }
            set
            {
                m_antesDe = value;
            }
		}

		public string[] DepoisDe
		{
            get
            {
                return m_depoisDe;
            }
            set
            {
                m_depoisDe = value;
            }
		}

		public string Filtro
		{
            get
            {
                return m_filtro;
            }
            set
            {
                m_filtro = value;
            }
		}

        public string Plugin
        {
            get
            {
                return m_plugin;
            }
            set
            {
                m_plugin = value;
            }
        }

		/// <summary>
		/// Virtual so Link can answer from its target; in this base class the list is created on
		/// first read and is never null.
		/// </summary>
		public virtual ExtensaoColecao Filhos
		{
			get
			{
				if ( m_filhos == null )
				{
					m_filhos = new ExtensaoColecao();
				}
                return m_filhos;
			}
		}  

		public virtual AddInColecao AddIns
		{
			get
			{
                if (m_addIns == null)
                {
                    m_addIns = new AddInColecao();
                }
                return m_addIns;
			}
		}

		internal virtual ICodonBox CodonBox
		{
			get
			{
				return m_codonBox;
			}
			set
			{
				m_codonBox = value;
			}
		}

		/// <summary>
		/// Starts the box on demand but, unlike GestorAddIns.CarregarCodon, does not check
		/// EstaCorrompido before returning the codon; returns null when there is no box.
		/// </summary>
		public ICodon Codon
		{
			get
			{
				if ( CodonBox != null )
				{
					if ( ! CodonBox.EstaIniciado )
					{
						CodonBox.Iniciar();
					}

					return CodonBox.Codon;
				}
				return null;
			}
		}

	}
}
