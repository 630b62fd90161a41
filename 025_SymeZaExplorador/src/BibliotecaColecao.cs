/*
 * Keeps libraries in a list, which gives order and index access, and in a dictionary keyed by Id,
 * which gives fast lookup. Add and Insert update both. Enumeration follows list order. Both
 * indexers return null instead of throwing on a bad key or index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SymeZa.Explorador
{
    public class BibliotecaColecao: IEnumerable<Biblioteca>
    {
        private readonly Dictionary<string, Biblioteca> _dicionario;
        private readonly List<Biblioteca> _lista;

        internal BibliotecaColecao() {
            _lista = new List<Biblioteca>();
            _dicionario = new Dictionary<string, Biblioteca>();
        }

        public int Count {
            get { return _lista.Count; }
        }

        /// <summary>
        /// Returns null for a null or empty id and for an id that was never added. The comparison
        /// is case-sensitive, because the dictionary uses the default string comparer.
        /// </summary>
        public Biblioteca this[string id] {
            get {
                if (string.IsNullOrEmpty(id)) {
                    return null;
                }

                return _dicionario.ContainsKey(id) ? (Biblioteca) _dicionario[id] : null;
            }
        }

        /// <summary>
        /// Returns null for any index outside 0 to Count-1 instead of throwing.
        /// </summary>
        public Biblioteca this[int index] {
            get {
                if (index < 0 || index >= _lista.Count) {
                    return null;
                }

                return (Biblioteca) _lista[index];
            }
        }

        public bool Contains(string id) {
            if (string.IsNullOrEmpty(id)) {
                return false;
            }

            // A null or empty id is handled above and returns false, because
            // Dictionary.ContainsKey would throw on null.
            return _dicionario.ContainsKey(id) ? true : false;
        }

        public IEnumerator<Biblioteca> GetEnumerator()
        {
            return _lista.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Add(Biblioteca biblioteca) {
            if (biblioteca == null) {
                return;
            }

            _lista.Add(biblioteca);
            // Dictionary.Add throws when this Id already exists or is null, so each library added
            // needs a distinct, non-null Id.
            _dicionario.Add(biblioteca.Id, biblioteca);
        }

        internal void Insert(int index, Biblioteca biblioteca) {
            if (biblioteca == null) {
                return;
            }

            // List.Insert accepts an index from 0 to Count inclusive, where Count appends at the
            // end. The dictionary has no order, so only the list records the position.
            _lista.Insert(index, biblioteca);
            _dicionario.Add(biblioteca.Id, biblioteca);
        }
    }
}
