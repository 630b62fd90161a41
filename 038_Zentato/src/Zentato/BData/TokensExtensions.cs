/*
 * Classifies Tokens values. IsString, IsObject and IsArray group the short and long forms of each
 * kind, and IsToken checks a raw value against a 256-entry whitelist filled once in the static
 * constructor. TokenReader uses IsToken to decide whether a byte read from the stream is a token
 * or becomes Unknown.
 */
using System.Runtime.CompilerServices;

namespace Zentato.BData
{
    public static class TokensExtensions
    {
        private static bool[] whitelist;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsString(this Tokens that)
        {
            // Null is not in this group, so BDataReader's header check rejects a stream that
            // starts with Null, although ReadString still accepts Null.
            return that == Tokens.String || that == Tokens.ShortString || that == Tokens.Char || that == Tokens.Zero || that == Tokens.ShortEntry || that == Tokens.Entry;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsObject(this Tokens that)
        {
            return that == Tokens.ShortObject || that == Tokens.Object;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsArray(this Tokens that)
        {
            return that == Tokens.ShortArray || that == Tokens.Array;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TokensExtensions()
        {
            // Every Tokens value must fit in 0 to 255 to index this table. A value added to Tokens
            // but not marked here is read back as Unknown by TokenReader.
            whitelist = new bool[256];
            whitelist[(int)Tokens.Null] = true;
            
            whitelist[(int)Tokens.Dictionary] = true;
            whitelist[(int)Tokens.Unknown] = true;
            
            whitelist[(int)Tokens.False] = true;
            whitelist[(int)Tokens.True] = true;
            whitelist[(int)Tokens.Byte] = true;
            whitelist[(int)Tokens.Int16] = true;
            whitelist[(int)Tokens.Int32] = true;
            whitelist[(int)Tokens.Int64] = true;
            whitelist[(int)Tokens.Float] = true;
            whitelist[(int)Tokens.Double] = true;
            whitelist[(int)Tokens.ShortString] = true;
            whitelist[(int)Tokens.String] = true;
            whitelist[(int)Tokens.Char] = true;
            whitelist[(int)Tokens.Zero] = true;
            
            whitelist[(int)Tokens.End] = true;
            whitelist[(int)Tokens.ShortArray] = true;
            whitelist[(int)Tokens.Array] = true;
            whitelist[(int)Tokens.ShortObject] = true;
            whitelist[(int)Tokens.Object] = true;
            
            whitelist[(int)Tokens.Entry] = true;
            whitelist[(int)Tokens.ShortEntry] = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsToken(this byte that)
        {
            // A byte always indexes the 256-entry table, so this overload cannot go out of range.
            return whitelist[that];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsToken(this int that)
        {
            // Returning false for -1 keeps that value from indexing the table; any other value
            // outside 0 to 255 throws IndexOutOfRangeException.
            return that != -1 && whitelist[that];
        }
    }
}
