using System.Drawing;

namespace SymeZa.Objetos
{
    /// <summary>
    /// A codon that gives an icon, such as the "icone" child of a command definition.
    /// </summary>
    public interface IObjetoIcone
    {
        Icon Icone { get; }
    }
}
