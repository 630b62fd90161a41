/*
 * Holds byte arrays for fixed strings encoded with one Encoding, among them markup characters,
 * their entity escapes, the string "0" and the format signature. It also holds a 256-entry table
 * that marks the first byte of &, <, > and ". Get caches one instance and rebuilds it whenever a
 * different encoding is requested, so only the most recent encoding is kept. BDataReader takes
 * Initials from it to check the signature and Zero to answer Zero tokens.
 */
using System.Runtime.CompilerServices;
using System.Text;
using Format;

namespace Zentato.BData.Util
{
    public class CommonSequences
    {
        public readonly byte[] LetterA;
        public readonly byte[] Ampersand;
        public readonly byte[] LetterC;

        public readonly byte[] Ampescape;
        public readonly byte[] EqualsSign;
        public readonly byte[] EqQuot;
        public readonly Encoding Encoding;
        public readonly byte[] GreaterThan;
        public readonly byte[] Gtescape;
        public readonly byte[] Initials;
        public readonly byte[] LessThan;
        public readonly byte[] Ltescape;
        public readonly byte[] LtSlash;
        public readonly byte[] Quot;

        public readonly byte[] Quotescape;

        public readonly byte[] Slash;
        public readonly byte[] Space;
        public readonly byte[] SpaceSlashGt;
        public readonly byte[] LetterV;
        public readonly byte[] Zero;
        /// <summary>
        /// Indexed by byte value; only the first encoded byte of each of the four characters is
        /// marked.
        /// </summary>
        private readonly bool[] expectedEscapes;
        private static CommonSequences instance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private CommonSequences(Encoding encoding)
        {
            Encoding = encoding;
            LetterA = encoding.GetBytes("");
            LetterC = encoding.GetBytes(" ");
            LetterV = encoding.GetBytes(";");
            EqualsSign = encoding.GetBytes("=");
            LessThan = encoding.GetBytes("<");
            GreaterThan = encoding.GetBytes(">");
            Quot = encoding.GetBytes("\"");
            Ampersand = encoding.GetBytes("&");
            Slash = encoding.GetBytes("/");
            Space = encoding.GetBytes(" ");
            
            expectedEscapes = new bool[256];
            expectedEscapes[Ampersand[0]] = true;
            expectedEscapes[LessThan[0]] = true;
            expectedEscapes[GreaterThan[0]] = true;
            expectedEscapes[Quot[0]] = true;

            SpaceSlashGt = encoding.GetBytes(" />");
            LtSlash = encoding.GetBytes("</");
            EqQuot = encoding.GetBytes("=\"");

            Ltescape = encoding.GetBytes("&lt;");
            Gtescape = encoding.GetBytes("&gt;");
            Ampescape = encoding.GetBytes("&amp;");
            Quotescape = encoding.GetBytes("&quot;");

            Zero = encoding.GetBytes("0");
            // Must match what BDataWriter writes for FormatHeader.Signature in the same encoding,
            // because BDataReader compares the two.
            Initials = encoding.GetBytes(FormatHeader.Signature);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsFreeOfEscapes(byte[] input)
        {
            // Stops at the first marked byte, so an empty array counts as free of escapes.
            for (int i = 0; i < input.Length; i++)
            {
                if (expectedEscapes[input[i]])
                {
                    return false;
                }
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int IndexOfExpectedEscape(byte[] input, int offset = 0)
        {
            // Returns the first index at or after offset that holds a marked byte, or -1. For
            // example, the UTF-8 bytes of "a<b" give 1, and an offset at or past the end gives -1.
            for (int i = offset; i < input.Length; i++)
            {
                if (expectedEscapes[input[i]])
                {
                    return i;
                }
            }
            return -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CommonSequences Get(Encoding encoding)
        {
            // The cached instance is returned only when its encoding equals the requested one;
            // otherwise a new instance is built and replaces it.
            if(Equals(instance?.Encoding, encoding)) {
                return instance;
            }
            return instance = new CommonSequences(encoding);
        }
    }
}
