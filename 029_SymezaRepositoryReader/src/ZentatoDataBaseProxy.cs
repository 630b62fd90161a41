/*
 * Type that the serialization binder substitutes for one named foreign type, so the deserialized
 * object's Hashtable can be read through Hash.
 */
using System;

namespace Symeza.RepositoryReader
{
  [Serializable]
  public class ZentatoDataBaseProxy
  {
    // Nome de nossa primeira versão do repositório.
    private const string ASSEMBLY_NAME = "SymeZa.Repositorio";
    private const string TYPE_NAME = "SymeZa.Repositorio.Banco";

    private System.Collections.Hashtable m_hash;

    public System.Collections.Hashtable Hash
    {
      get { return m_hash; }
    }

    public ZentatoDataBaseProxy()
    {
      m_hash = null;
    }
	
    public static bool CanBeProxyFrom(string assemblyName, string typeName)
    {
      // The assembly name only has to contain ASSEMBLY_NAME, ignoring case, so version details may
      // follow it; the type name must match whole, ignoring case.
      if (assemblyName.IndexOf(ASSEMBLY_NAME, StringComparison.InvariantCultureIgnoreCase) < 0)
      {
        return false;
      }

      if (string.Compare(typeName, TYPE_NAME, true) != 0)
      {
        return false;
      }

      return true;
    }
  }
}
