/*
 * Declares a codon that exposes a Windows Forms control as its interface.
 */
using System.Windows.Forms;

namespace SymeZa.AddIns.Codons
{
    public interface ICodonInterface
    {
       Control Interface
        {
            get;
        }
    }
}
