/*
 * Types that read themselves from a Nodo and save themselves to one; the extended variant adds
 * saving under a given node name or into an existing Nodo.
 */
namespace SymeZa.XML
{
   public interface INodoSerialize
      {
      void RecuperarDoNodo(Nodo nodo);

      Nodo SalvarParaNodo();
      }

   public interface INodoSerializeExtended:INodoSerialize
      {
      Nodo SalvarParaNodo(string nomeNodo);

      void SalvarParaNodo(Nodo nodoAtual);
      }

}
