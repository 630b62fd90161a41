/*
 * A condition tests a Nodo and Atributo pair, and also says whether the original value is kept.
 */
namespace SymeZa.XML.Conditions
{
   public interface ICondition
      {
      bool Validar(Nodo node, Atributo attribute);
      bool MantemValorOriginal(Nodo node, Atributo attribute);
      }
}
