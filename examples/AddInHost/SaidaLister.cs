using System;
using SymeZa.Explorador;
using SymeZa.Explorador.Lister.Base;

namespace AddInHost
{
    /// <summary>
    /// Where the host has the explorer's listers write ("SaidaLister"): each value on a line of the
    /// console, indented by the blocks it is in. A group or item shows as its id and its name, an
    /// index entry as its id.
    /// </summary>
    public class SaidaLister : IListerOut
    {
        private int _nivel;

        public void BeginBlock()
        {
            _nivel++;
        }

        public void SendData(object value)
        {
            ItemExplorador item = value as ItemExplorador;
            EntradaIndexador entrada = value as EntradaIndexador;
            string texto = item != null ? item.Id + ": " + item.ObterNomeMontado()
                : entrada != null ? entrada.ID + (entrada.EhGrupo ? " (grupo)" : "") : Convert.ToString(value);
            Console.WriteLine(new string(' ', 2 * (_nivel - 1)) + texto);
        }

        public void EndBlock()
        {
            _nivel--;
        }
    }
}
