/*
 * Builds a CombinacaoTeclasColecao from an XML Nodo. Each child node becomes one key combination
 * through CombinacaoTeclasFactory, and every item gets the same editable flag. A null node gives
 * null, and a node with no children gives an empty collection.
 */
#region Importacoes

using SymeZa.XML;

#endregion

namespace SymeZa.Comando.Atalhos
{
    public class CombinacaoTeclasColecaoFactory
    {
        #region Construtores

        public CombinacaoTeclasColecaoFactory()
        {
        }

        #endregion

        #region Métodos

        public CombinacaoTeclasColecao Fabricar( Nodo nodo, bool teclasEditaveis )
        {
            if ( nodo == null )
            {
                return null;
            }

            CombinacaoTeclasColecao retorno = new CombinacaoTeclasColecao();
            CombinacaoTeclasFactory factoryComb = new CombinacaoTeclasFactory();

            foreach ( Nodo n in nodo.Filhos )
            {
                retorno.Add( factoryComb.Fabricar( n, teclasEditaveis ) );
            }


            return retorno;
        }

        #endregion
    }
}
