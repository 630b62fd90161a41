/*
 * Overlays a long and its eight bytes at the same memory, so setting either view lets the other be
 * read. This converts between a long and a byte array in the machine's byte order. BDataWriter
 * sets WholeValue and then writes Byte0 through Byte7 in that order.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ByteLayout;

namespace Unions
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct Int64Union
    {
        [FieldOffset(0)]
        public long WholeValue;

        [FieldOffset(0)]
        public byte Byte0;
        [FieldOffset(1)]
        public byte Byte1;
        [FieldOffset(2)]
        public byte Byte2;
        [FieldOffset(3)]
        public byte Byte3;
        [FieldOffset(4)]
        public byte Byte4;
        [FieldOffset(5)]
        public byte Byte5;
        [FieldOffset(6)]
        public byte Byte6;
        [FieldOffset(7)]
        public byte Byte7;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Int64Union FromBytes(byte[] bytes)
        {
            // FromBytes needs at least eight elements. Extra elements are ignored and a shorter
            // array throws IndexOutOfRangeException. Reading WholeValue afterwards gives the long.
            Int64Union conversor = new Int64Union();
            conversor.Byte0 = bytes[0];
            conversor.Byte1 = bytes[1];
            conversor.Byte2 = bytes[2];
            conversor.Byte3 = bytes[3];
            conversor.Byte4 = bytes[4];
            conversor.Byte5 = bytes[5];
            conversor.Byte6 = bytes[6];
            conversor.Byte7 = bytes[7];
            return conversor;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ToBytes()
        {
            return new[]
            {
                Byte0,
                Byte1,
                Byte2,
                Byte3,
                Byte4,
                Byte5,
                Byte6,
                Byte7
            };
        }
    }
}
