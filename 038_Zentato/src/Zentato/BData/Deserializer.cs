/*
 * Base type that turns a stream, read with a given encoding, into a T; each subclass supplies
 * Deserialize.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Zentato.BData
{
    public abstract class Deserializer<T>
    {
        public abstract T Deserialize(Stream stream, Encoding enconding);

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Deserializer() {}
    }
}
