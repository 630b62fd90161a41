/*
 * Holds one product's version record as plain data; GestorVersoes fills its properties from a
 * version node's attributes and matches records by Id.
 */
namespace SymeZa.Versoes {
    public class VersaoProduto {

        #region - Campos -

        /// <summary>
        /// The text fields start as empty strings rather than null, so a record whose node lacks an
        /// attribute still reads as empty text.
        /// </summary>
        string m_id = "";
        string m_descricao = "";

        string m_versao = "";
        string m_revisao = "";
        string m_compilacao = "";
        string m_data = "";
        string m_autor = "";
        
        bool m_beta = false;

        #endregion

        #region - Construtores -

        public VersaoProduto () {

        }

        #endregion

        #region - Propriedades -

        public string Id {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Descricao {
            get { return m_descricao; }
            set { m_descricao = value; }
        }

        public string Versao {
            get { return m_versao; }
            set { m_versao = value; }
        }

        public string Revisao {
            get { return m_revisao; }
            set { m_revisao = value; }
        }

        public string Compilacao {
            get { return m_compilacao; }
            set { m_compilacao = value; }
        }

        public string Data {
            get { return m_data; }
            set { m_data = value; }
        }

        public string Autor {
            get { return m_autor; }
            set { m_autor = value; }
        }

        /// <summary>
        /// Unlike the other text properties, this one has no initial value, so it stays null when
        /// the node has no Commit attribute.
        /// </summary>
        public string Commit { get; set; }

        public bool Beta {
            get { return m_beta; }
            set { m_beta = value; }
        }

        #endregion

    }
}
