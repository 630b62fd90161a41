/*
 * Codon for the "codonLink" XML element. It stands in for another codon, found by path. It
 * declares its own Caminho, read from the "caminho" attribute with an empty default. This is
 * separate from the base class's Caminho.
 */
using SymeZa.AddIns.XML;

namespace SymeZa.AddIns.Codons
{
    [IDClasseCodonAttribute("codonLink")]
    public class CodonLinkCodon : CodonAbstrato, ICodonObjeto
    {
        //**************************************************************************
        [XMLAtributoString("caminho", "")]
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

        #region ICodonObjeto Membros
        public object Objeto
        {
            get
            {
                // The linked codon is looked up again on every read. Nothing is cached.
                return GestorAddIns.GetGestorAddIns().CarregarCodon(m_caminho);
            }
        }
        #endregion
    }
}
