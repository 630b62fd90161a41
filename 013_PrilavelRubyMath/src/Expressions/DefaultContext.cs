/*
 * Keeps named values in a hashtable and converts each to the requested type when read back; every
 * service lookup returns null.
 */
using System;
using System.Collections;

namespace Prilavel.RubyMath.Expressions
{
    public class DefaultContext : IContext, IServiceProvider
    {
        private readonly Hashtable _hash = new Hashtable();

        public void Set<T>(string identifier, T value)
        {
            // Assigning through the indexer replaces any earlier value under the same identifier.
            _hash[identifier] = value;
        }

        public T Get<T>(string identifier)
        {
            // A stored int 3 read as double yields 3.0; a missing identifier reads as null, which
            // fails for value types.
            return (T)Convert.ChangeType(_hash[identifier], typeof(T));
        }

        public object GetService(Type serviceType)
        {
            return null;
        }
    }
}
