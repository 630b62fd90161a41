/*
 * Declares product distributions as bit flags that can be combined with OR; Nenhuma means no flag
 * is set.
 */
using System;
using System.Windows.Forms;

using SymeZa.Registro;

namespace SymeZa.AddIns.Filtros
{
    [Flags]
    public enum Distribuicoes
    {
        Nenhuma = 0x0,

        Plus        = 0x01,
        Studio      = 0x02,
        Lite        = 0x04,
        Office      = 0x08,
        Arch        = 0x10,
        Catalog     = 0x20,
        Express     = 0x40,
        Premium     = 0x80,
        /// <summary>
        /// Trial uses 0x200, so the 0x100 bit is left unassigned.
        /// </summary>
        Trial       = 0x200, 
    }
}
