/*
 * Limits which types a BinaryFormatter may create while reading a repository: one named foreign
 * type maps to ZentatoDataBaseProxy, and only a fixed set of core-library types is accepted; any
 * other request throws SerializationException naming the type.
 */
using System;

namespace Symeza.RepositoryReader
{
  using System.Collections;
  using System.Reflection;
  using System.Runtime.Serialization;
  public class ZentatoRepositorySerializationBinder : SerializationBinder
  {
    public ZentatoRepositorySerializationBinder() {}

    public override Type BindToType(string assemblyName, string typeName)
    {
      if (ZentatoDataBaseProxy.CanBeProxyFrom(assemblyName, typeName))
      {
        return typeof(ZentatoDataBaseProxy);
      }

      Assembly coreAssembly = typeof(object).Assembly;
      // Parsing the assembly name drops version and key details, leaving only the simple name,
      // compared without case.
      if (string.Compare(new AssemblyName(assemblyName).Name, coreAssembly.GetName().Name, true) == 0)
      {
        Type type = coreAssembly.GetType(typeName, false);
        if (type != null && IsRepositoryContentType(type))
        {
          return type;
        }
      }

      throw new SerializationException(typeName);
    }

    private static bool IsRepositoryContentType(Type type)
    {
      // Arrays, nested ones included, are judged by their innermost element type, so int[][]
      // passes just as int does.
      while (type.IsArray)
      {
        type = type.GetElementType();
      }

      return type.IsPrimitive
        || type == typeof(object)
        || type == typeof(string)
        || type == typeof(decimal)
        || type == typeof(DateTime)
        || type == typeof(TimeSpan)
        || type == typeof(Guid)
        || type == typeof(Hashtable)
        || type == typeof(ArrayList)
        || type == typeof(Comparer)
        || type == typeof(CaseInsensitiveComparer)
        || type == typeof(CaseInsensitiveHashCodeProvider);
    }
  }
}
