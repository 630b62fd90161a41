/*
 * Thrown by PowerStream reads when the stream ends before all requested bytes arrive.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zentato.BData.Exceptions
{
    public class IrregularEndOfStreamException : Exception
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IrregularEndOfStreamException()
        {
        }
    }
}
