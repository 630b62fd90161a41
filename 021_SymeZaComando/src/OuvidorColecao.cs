/*
 * Typed list of AoDispararGatilhoHandler delegates used as trigger listeners. Null handlers are
 * ignored and a handler already present is not added again, so each one appears at most once. The
 * indexer returns null for an out-of-range index instead of throwing.
 */
#region Importacoes

using System.Collections;

#endregion

namespace SymeZa.Comando
{
    public class OuvidorColecao : CollectionBase
    {
        #region Construtores

        public OuvidorColecao()
        {
        }

        #endregion

        #region Metodos Publicos

        public void Add( AoDispararGatilhoHandler ouvidor )
        {
            if ( ouvidor == null )
                return;

            // Delegate equality compares target and method, so the same method on the same object
            // is registered only once.
            if ( Contains( ouvidor ) )
                return;

            List.Add( ouvidor );
        }

        public bool Contains( AoDispararGatilhoHandler ouvidor )
        {
            if ( ouvidor == null )
                return false;

            return List.Contains( ouvidor );
        }

        public AoDispararGatilhoHandler this[ int index ]
        {
            get
            {
                // A negative index or one past the end gives null, which callers must check for.
                if ( index < 0 ) return null;
                if ( index >= List.Count ) return null;

                return List[ index ] as AoDispararGatilhoHandler;
            }
        }

        public void Remove( AoDispararGatilhoHandler ouvidor )
        {
            if ( ouvidor == null )
                return;

            // Removing a handler that is absent or null does nothing.
            if ( !Contains( ouvidor ) )
                return;

            List.Remove( ouvidor );
        }

        #endregion
    }
}
