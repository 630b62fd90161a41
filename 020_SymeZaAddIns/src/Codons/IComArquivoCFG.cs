/*
 * Declares a hook for objects that process a configuration file given by its path.
 */
namespace SymeZa.AddIns.Codons
{
    public interface IComArquivoCFG
    {
        void ProcessarArquivoCFG(string arquivo);
    }
}
