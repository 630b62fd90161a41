using System.Runtime.InteropServices;

namespace Layouts.Short
{
    /// <summary>
    /// The short overlaid with its two bytes, in the machine's byte order (as Int64Union).
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct ShortByteUnion
    {
        [FieldOffset(0)]
        public short ShortValue;

        [FieldOffset(0)]
        public byte Byte0;
        [FieldOffset(1)]
        public byte Byte1;
    }
}

namespace Layouts.Int
{
    /// <summary>
    /// The int overlaid with its four bytes, in the machine's byte order.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct IntByteUnion
    {
        [FieldOffset(0)]
        public int IntValue;

        [FieldOffset(0)]
        public byte Byte0;
        [FieldOffset(1)]
        public byte Byte1;
        [FieldOffset(2)]
        public byte Byte2;
        [FieldOffset(3)]
        public byte Byte3;
    }
}

namespace Layouts.Float
{
    /// <summary>
    /// The float overlaid with its four bytes, in the machine's byte order.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct FloatByteUnion
    {
        [FieldOffset(0)]
        public float FloatValue;

        [FieldOffset(0)]
        public byte Byte0;
        [FieldOffset(1)]
        public byte Byte1;
        [FieldOffset(2)]
        public byte Byte2;
        [FieldOffset(3)]
        public byte Byte3;
    }
}
