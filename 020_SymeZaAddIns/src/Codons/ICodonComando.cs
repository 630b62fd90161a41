/*
 * Declares a codon that runs a command with any number of arguments and returns an object.
 */
namespace SymeZa.AddIns.Codons
{
    public interface ICodonComando
    {
        object Executar(params object[] parametros);
    }
}
