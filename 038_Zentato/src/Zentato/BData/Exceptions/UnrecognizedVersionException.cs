/*
 * An exception type with no fields, message or constructor arguments of its own.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zentato.BData.Exceptions
{
    public class UnrecognizedVersionException : Exception
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UnrecognizedVersionException()
        {
        }
    }
}
