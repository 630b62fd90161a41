/*
 * Holds indexer entries in a case-insensitive dictionary keyed by ID, plus a second
 * case-insensitive index from each entry's resolved file path to an entry, which GetByFile reads.
 * Add(string, ...) and Remove(string) keep both maps in step: only the first entry seen for a
 * given file is indexed, and removal drops that file key only when it points to the same entry.
 * Keys, Values, Count and enumeration all come from the ID map alone.
 */
using System;
using System.Collections.Generic;

namespace SymeZa.Explorador
{
    public class Entradas : IDictionary<string, EntradaIndexador>
    {
        private readonly Dictionary<string, EntradaIndexador> m_listaEntradas;
        /// <summary>
        /// Keyed by Arquivo as it was when the entry was added. A later change to Pasta or
        /// NomeArquivo makes Arquivo recompute, but this key is not moved.
        /// </summary>
        private readonly Dictionary<string, EntradaIndexador> m_indexArquivos;

        /// <summary>
        /// Retorna a lista de entradas.
        /// </summary>
        /// <value>Objeto que guarda um dicionário cuja chave é o IDs de cada <see cref="EntradaIndexador"/>.</value>
        private Dictionary<string, EntradaIndexador> ListaEntradas
        {
            get { return m_listaEntradas; }
        }

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public Entradas()
        {
            // Both comparers ignore case, so IDs or paths that differ only in case collide, and
            // Add throws ArgumentException on such a duplicate ID.
            m_listaEntradas = new Dictionary<string, EntradaIndexador>(StringComparer.InvariantCultureIgnoreCase);
            m_indexArquivos = new Dictionary<string, EntradaIndexador>(StringComparer.InvariantCultureIgnoreCase);
        }

        /// <summary>
        ///     Troca a ordenação da entrada 1 pela da entrada 2
        /// </summary>
        /// <param name="idEntr1">Id da entrada 1.</param>
        /// <param name="idEntr2">Id da entrada 2.</param>
        public void ReordenarEntradas(string idEntr1, string idEntr2)
        {
            EntradaIndexador e1 = null, e2 = null;
            // Both entries are found by scanning every value with Str.Compara, not by key lookup.
            // Because of the else-if, one entry can match only idEntr1 even if it also matches
            // idEntr2.
            foreach (EntradaIndexador entrada in Values)
            {
                if (Str.Compara(entrada.ID, idEntr1))
                    e1 = entrada;
                else if (Str.Compara(entrada.ID, idEntr2))
                    e2 = entrada;
            }

            // If either ID is not found, nothing changes. Example: e1.Order 3 and e2.Order 5
            // become 5 and 3.
            if (e1 != null && e2 != null)
            {
                var order = e1.Order;
                e1.Order = e2.Order;
                e2.Order = order;
            }
        }


        #region IDictionary<string,EntradaIndexador> Members

        /// <summary>
        /// Acrescenta todas as entradas de <paramref name="collection"/> nesta coleção.
        /// </summary>
        public void AddRange(IDictionary<string, EntradaIndexador> collection)
        {
            foreach (KeyValuePair<string, EntradaIndexador> entrada in collection)
            {
                // This goes through Add(string, ...), so each entry is also file-indexed. A
                // duplicate ID throws partway through, and the entries already added stay.
                Add(entrada.Key, entrada.Value);
            }
        }

        public ICollection<string> Keys
        {
            get { return ListaEntradas.Keys; }
        }

        public ICollection<EntradaIndexador> Values
        {
            get { return ListaEntradas.Values; }
        }

        public EntradaIndexador this[string key]
        {
            get
            {
                EntradaIndexador val;
                if (ListaEntradas.TryGetValue(key, out val))
                    return val;
                // A missing key yields null instead of KeyNotFoundException.
                return null;
            }
            // The setter writes only the ID map; the file index is not touched.
            set { ListaEntradas[key] = value; }
        }

        public void Add(string key, EntradaIndexador value)
        {
            // The ID map is written first, so a duplicate ID throws before the file index changes.
            // Reading Arquivo may resolve the path through the runtime or the controller's
            // libraries; a null result leaves the entry out of the file index.
            ListaEntradas.Add(key, value);
            // Apenas o primeiro será indexado por arquivo.
            if (value.Arquivo != null && !m_indexArquivos.ContainsKey(value.Arquivo))
            {
                m_indexArquivos.Add(value.Arquivo, value);
            }
        }

        public bool ContainsKey(string key)
        {
            return ListaEntradas.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            EntradaIndexador entrada;
            if (!ListaEntradas.TryGetValue(key, out entrada))
                return false;
            // Removes the file key only if it belongs to this entry, since only the first entry
            // with a given file is indexed.
            EntradaIndexador indexada;
            // Example: entries A and B both resolve to the same file and A was added first.
            // Removing B keeps A's file key; removing A drops it.
            if (entrada.Arquivo != null && m_indexArquivos.TryGetValue(entrada.Arquivo, out indexada) && ReferenceEquals(indexada, entrada))
                m_indexArquivos.Remove(entrada.Arquivo);
            return ListaEntradas.Remove(key);
        }

        public bool TryGetValue(string key, out EntradaIndexador value)
        {
            value = null;
            // The result is also false when the key exists but maps to null.
            if (ContainsKey(key))
                value = this[key];
            return (value != null);
        }

        #endregion

        #region ICollection<KeyValuePair<string,EntradaIndexador>> Members

        public int Count
        {
            get { return ListaEntradas.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(KeyValuePair<string, EntradaIndexador> item)
        {
            m_indexArquivos.Add(item.Value.Arquivo, item.Value);
            ListaEntradas.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            // Both maps are emptied together, so GetByFile cannot return an entry that is no
            // longer listed.
            m_indexArquivos.Clear();
            ListaEntradas.Clear();
        }

        public bool Contains(KeyValuePair<string, EntradaIndexador> item)
        {
            // Only the key is compared; the pair's value is ignored.
            return ListaEntradas.ContainsKey(item.Key);
        }

        public void CopyTo(KeyValuePair<string, EntradaIndexador>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, EntradaIndexador>>)ListaEntradas).CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<string, EntradaIndexador> item)
        {
            // The value is ignored. The pair is removed by key through Remove(string), which also
            // tidies the file index.
            return Remove(item.Key);
        }

        #endregion

        #region IEnumerable<KeyValuePair<string,EntradaIndexador>> Members

        public System.Collections.Generic.IEnumerator<KeyValuePair<string, EntradaIndexador>> GetEnumerator()
        {
            return ListaEntradas.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ListaEntradas.GetEnumerator();
        }

        /// <summary>
        /// Retorna a entrada associada com um arquivo em particular.
        /// </summary>
        /// <param name="fileName">Caminho completo do arquivo desejado.</param>
        /// <returns></returns>
        public EntradaIndexador GetByFile(string fileName)
        {
            EntradaIndexador val;
            // The lookup ignores case and expects the full path as Arquivo builds it; an unknown
            // file returns null.
            if (m_indexArquivos.TryGetValue(fileName, out val))
                return val;
            return null;
        }
        #endregion


    }
}
