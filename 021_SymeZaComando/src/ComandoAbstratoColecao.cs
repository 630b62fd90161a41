/*
 * Keeps an ordered list of ComandoAbstrato commands on top of CollectionBase, with methods to add,
 * remove, clear, check membership and read by position.
 */
using System;
using System.Collections.Generic;

namespace SymeZa.Comando
{
    public class ComandoAbstratoColecao : System.Collections.CollectionBase
    {
        public ComandoAbstratoColecao() { }

        public void Adicionar(ComandoAbstrato comando)
        {
            // CollectionBase validation rejects null here with ArgumentNullException.
            List.Add(comando);
        }

        public void Remover(ComandoAbstrato comando)
        {
            // CollectionBase throws ArgumentException when the command is not already in the list.
            List.Remove(comando);
        }

        public void Limpar() { List.Clear(); }

        public ComandoAbstrato this[int ind]
        {
            get { return (ComandoAbstrato)List[ind]; }
        }

        public bool Contem(ComandoAbstrato comando)
        {
            return List.Contains(comando);
        }
    }
}
