using System.Windows.Forms;

namespace SymeZa.AddIns.Codons
{
    /// <summary>
    /// Lets an object keep a reference to the codon that created it.
    /// </summary>
    public interface IComCodonCriador
    {
        ICodon CodonCriador
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Common contract for every codon: its path, owning AddIn, child codons and extension.
    /// </summary>
    public interface ICodon
    {
        /// <summary>
        /// Retorna ou seleciona o caminho do addIn
        /// </summary>
        string Caminho
        {
            get;
            set;
        }

        /// <summary>
        /// Retorna ou seleciona o AddIn do codon
        /// </summary>
        AddIn AddIn
        {
            get;
            set;
        }

        /// <summary>
        /// Retorna ou seleciona a coleção de codons filhos
        /// </summary>
        CodonColecao Filhos
        {
            get;
            set;
        }

        /// <summary>
        /// Retorna ou seleciona a extensão a que o codon pertence
        /// </summary>
        Extensao Extensao
        {
            get;
            set;
        }
    }
}
