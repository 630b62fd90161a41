/*
 * Defines a command, registered under the "ComandoRetornaBoolean" codon id, whose execution
 * returns the boolean parsed from its flag text.
 */
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;

using System.Windows.Forms;
using SymeZa.Notification;
using SymeZa.VSA;

namespace SymeZa.Comando
{
    [IDClasseCodon("ComandoRetornaBoolean")]
    public class ComandoRetornaBooleanCodon : ComandoAbstrato
    {
        public string Flag
        {
            get { return m_flag; }
            set { m_flag = value; }
        }
        /// <summary>
        /// Filled from the XML "flag" attribute, which defaults to an empty string.
        /// </summary>
        [XMLAtributoString("flag","")]
        private string m_flag = "";


        public ComandoRetornaBooleanCodon() 
        {
        }

        protected override object ExecutarComando()
        {
            bool resultado = false;
            try
            {
                // bool.Parse ignores case and surrounding whitespace, so " True " gives true,
                // while "yes", "1" or "" throw.
                resultado = bool.Parse(Flag);
            }
            catch
            {
                // Any text that fails to parse yields false instead of an error.
                resultado = false;
            }
            return resultado;
        }
    }
}
