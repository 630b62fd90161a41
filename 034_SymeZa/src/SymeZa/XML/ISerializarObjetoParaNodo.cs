/*
 * Serializer contract with two overloads: one takes an object, a property and a parent Nodo, the
 * other returns a Nodo for an object.
 */
using System;

namespace SymeZa.XML
{

   public interface ISerializarObjetoParaNodo
      {
      void SerializarObjetoParaNodo(Object objeto, System.Reflection.PropertyInfo propriedade, Nodo nodoPai);
      Nodo SerializarObjetoParaNodo(Object objeto);
      }
}
