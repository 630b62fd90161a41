/*
 * Declares a box that carries a codon's XML node, add-in and extension, and can instantiate the
 * ICodon.
 */
using System.Xml;

namespace SymeZa.AddIns.Codons
{
    internal interface ICodonBox : IBox
    {
        ICodon Codon
        {
            get;
        }

        AddIn AddIn
        {
            get;
            set;
        }

        Extensao Extensao
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the codon built from this box's data.
        /// </summary>
        ICodon InstanciarObjeto();
        XmlNode Nodo
        {
            get;
            set;
        }
    }
}
