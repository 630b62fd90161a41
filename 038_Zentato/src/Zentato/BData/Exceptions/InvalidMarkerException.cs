/*
 * An exception that stores a Tokens value once, in its constructor, and exposes it read-only
 * through Marker; it passes no message to Exception.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zentato.BData.Exceptions
{
    public class InvalidMarkerException : Exception
    {
        private readonly Tokens marker;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InvalidMarkerException(Tokens marker)
        {
            this.marker = marker;
        }

        public Tokens Marker
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return marker; }
        }
    }
}
