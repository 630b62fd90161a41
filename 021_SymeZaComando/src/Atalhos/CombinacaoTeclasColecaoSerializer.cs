/*
 * Turns a CombinacaoTeclasColecao back into a Nodo named "keys", with one child per combination
 * that CombinacaoTeclasSerializer writes. Combinations whose Editavel flag is false are left out,
 * so a collection of only locked combinations gives an empty "keys" node.
 */
namespace SymeZa.Comando.Atalhos
{
    public class CombinacaoTeclasColecaoSerializer
    {
        public CombinacaoTeclasColecaoSerializer()
        {

        }

        public SymeZa.XML.Nodo Serializar(CombinacaoTeclasColecao combinacoesTeclas)
        {
            if (combinacoesTeclas == null)
            {
                return null;
            }

            SymeZa.XML.Nodo nodoRetorno = new SymeZa.XML.Nodo();
            nodoRetorno.Nome = "keys";

            CombinacaoTeclasSerializer teclasSerializer = new CombinacaoTeclasSerializer();

            foreach (CombinacaoTeclas teclas in combinacoesTeclas)
            {
                // Locked combinations are skipped so that only user-editable shortcuts are written
                // out.
                if (!teclas.Editavel)
                {
                    continue; 
                }

                nodoRetorno.Filhos.Add(teclasSerializer.Serializar(teclas));
            }

            return nodoRetorno;
        }
    }
}
