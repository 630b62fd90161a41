/*
 * Holds the format signature and version number that BDataWriter writes first and BDataReader
 * checks when it opens a stream.
 */
using System.Runtime.CompilerServices;

namespace Format
{
    internal static class FormatHeader
    {
        public static readonly string Signature;
        public static readonly int Version;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        static FormatHeader() {
           Signature = "_1";
           Version = 1;
        }
    }
}
