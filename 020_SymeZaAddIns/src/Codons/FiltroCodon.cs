/*
 * Registers a codon class under the ID "filtro" with no behaviour beyond CodonAbstrato.
 */
using SymeZa.AddIns.Codons;
using SymeZa.AddIns;

namespace SymeZa.AddIns.Codons
{
    [IDClasseCodonAttribute("filtro")]
    public class FiltroCodon : CodonAbstrato
    {
        public FiltroCodon() 
        {

        }
    }
}
