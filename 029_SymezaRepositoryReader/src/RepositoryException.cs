/*
 * Repository failure exception; its message holds an error key, not prose.
 */
using System;


namespace Symeza.RepositoryReader
{
  public class RepositoryException : Exception
  {
    public RepositoryException(string message):base(message){}
  }
}
