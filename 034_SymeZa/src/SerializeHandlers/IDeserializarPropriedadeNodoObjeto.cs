/*
 * Two delegate types with one shared signature: an object, one of its properties, and a parent
 * Nodo.
 */
namespace SerializeHandlers
{
   internal delegate void SerializeNodeHandler(object objeto, System.Reflection.PropertyInfo propriedade, SymeZa.XML.Nodo nodoPai);
}

namespace DeserializeHandlers
{
   internal delegate void DeserializeNodeHandler(object objeto, System.Reflection.PropertyInfo propriedade, SymeZa.XML.Nodo nodoPai);
}
