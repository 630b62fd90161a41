/*
 * An attribute that carries a version number and a revision number as strings, set once in the
 * constructor and read back through two read-only properties.
 */
using System;

namespace SymeZa.Versoes {
    /// <summary>
    /// Informação de versão de um executável
    /// </summary>
    public class Versao : Attribute {

        private string m_numVersao;
        private string m_numRevisao;

        public string NumVersao {
            get { return m_numVersao; }
        }

        public string NumRevisao {
            get { return m_numRevisao; }
        }

        public Versao (string versao, string revisao) {
            m_numVersao = versao;
            m_numRevisao = revisao;
        }
    }

}
