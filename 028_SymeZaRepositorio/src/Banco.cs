/*
 * Keeps named values in a Hashtable whose keys ignore case. The table is passed to the constructor
 * or, if none is given, created on first access to Hash. Values are read, written and removed by
 * id. They can also be copied out as a cloned table or listed as text with one entry per line.
 */
using System;
using System.Collections.Generic;

namespace SymeZa.Repositorio
{
    /*
     * somente uma classe neste arquivo pode ser pública
     * as demais devem ser internal
     * se necessário criar interface pública
     */

    [Serializable]
    public class Banco
    {
        private System.Collections.Hashtable m_hash;
        internal System.Collections.Hashtable Hash
        {
            get
            {
                if (m_hash == null)
                {
                    // Keys compare with InvariantCultureIgnoreCase, so "abc" and "ABC" reach the
                    // same entry. A table passed to the constructor keeps whatever comparer it
                    // already has.
                    m_hash = new System.Collections.Hashtable(System.StringComparer.InvariantCultureIgnoreCase);
                }
                return m_hash;
            }
        }

        /// <summary>
        /// Passing null defers creating the table until Hash is first read.
        /// </summary>
        public Banco() : this(null)
        { }

        public Banco(System.Collections.Hashtable hash) 
        {
            m_hash = hash;
        }

        public object ObterValor(string idValor)
        {
            return Hash[idValor.ToUpper()];
        }

        public void SetarValor(string idValor, object valor)
        {
            Hash[idValor.ToUpper()] = valor;
        }

        public void RemoverValor(string idValor)
        {
            // An id that is not present is ignored rather than raising an error.
            if (Hash.ContainsKey(idValor))
            {
                Hash.Remove(idValor);            
            }
        }

        public System.Collections.Hashtable ObterListaRegistros()
        {
            // Clone makes a shallow copy. Adding or removing keys in the result leaves this Banco
            // unchanged, but mutable values are shared.
            return Hash.Clone() as System.Collections.Hashtable;
        }
        
        public override string ToString()
        {
            string temp = "";
            foreach(System.Collections.DictionaryEntry dic in Hash)
            {
                // Each entry is preceded by a newline, so the text starts with "\n", and it is
                // empty when the table has no entries.
                temp += "\n" + dic.Key + " = " + dic.Value;
            }

            return temp;
        }
    }
}
