/*
 * Turns one XML node into a FromTo record. A null node, or one whose name is not FromTo in any
 * case, gives null. Each of the five attributes that is present is copied into the matching
 * property, and absent ones keep the record's empty-string defaults.
 */
using SymeZa.Explorador.FromTo;
using SymeZa.XML;
using Symeza.DynamicLibraries;

namespace SymeZa.Explorador.FromTo.Factories
{
    public static class FromToFactory
    {
        public static FromTo Fabricate(Nodo node)
        {
            if (node == null)
            {
                return null;
            }

            if (string.Compare(node.Nome, "FromTo", true) != 0)
            {
                return null;
            }

            FromTo fromTo = new FromTo();

            Atributo atributo;

            // Each attribute lookup is independent, so a node carrying none of them still yields a
            // record with all fields at their defaults.
            if (node.Atributos.TryGet("FromId", out atributo))
            {
                fromTo.FromId = atributo.Valor;
            }
            if (node.Atributos.TryGet("FromDescription", out atributo))
            {
                fromTo.FromDescription = atributo.Valor;
            }
            if (node.Atributos.TryGet("ToDescription", out atributo))
            {
                fromTo.ToDescription = atributo.Valor;
            }
            if (node.Atributos.TryGet("ToId", out atributo))
            {
                fromTo.ToId = atributo.Valor;
            }
            if (node.Atributos.TryGet("Reason", out atributo))
            {
                fromTo.Reason = atributo.Valor;
            }
            atributo = null;

            return fromTo;
        }
    }
}
