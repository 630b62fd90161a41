/*
 * Deserializer contract with two overloads: one takes an object, a property and a parent Nodo and
 * returns nothing, the other returns an object for one Nodo.
 */
using System.Reflection;
using SymeZa.XML;

namespace SymeZa.XML
{
   public interface IDeserializarNodoParaObjeto
      {
      void DeserializarNodoParaObjeto(object objeto, PropertyInfo propriedade, Nodo nodoPai);

      object DeserializarNodoParaObjeto(Nodo nodo);
      }
}
