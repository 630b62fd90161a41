/*
 * Exposes a non-null Hashtable through IRepository, returning null rather than failing when a key
 * is absent.
 */
using System;
using System.Collections;

namespace Symeza.RepositoryReader
{
  public class HashtableRepository : IRepository
  {
    private Hashtable m_hashtable;

    public HashtableRepository(Hashtable hashtable)
    {
      if (hashtable == null)
      {
        throw new RepositoryException("ErrorNullRepositoryHashtable");
      }

      m_hashtable = hashtable;
    }

    public Object GetValue(string id)
    {
      if (m_hashtable == null)
      {
        return null;
      }

      // An absent id and an id stored with null both yield null.
      if (!m_hashtable.ContainsKey(id))
      {
        return null;
      }

      return m_hashtable[id];
    }

  }
}
