/*
 * Lays a double and eight bytes over the same memory, so a value can be built from raw bytes or
 * split into them in the machine's own byte order.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace ByteLayout
{
	[StructLayout(LayoutKind.Explicit)]
	internal struct DoubleBytes
	{
		[FieldOffset(0)]
		public double Value;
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
		public static DoubleBytes FromBytes(byte[] bytes)
		{
			// Only the first eight elements are used: a shorter array throws
			// IndexOutOfRangeException and any extra elements are ignored.
			return new DoubleBytes { Byte0 = bytes[0], Byte1 = bytes[1], Byte2 = bytes[2], Byte3 = bytes[3], Byte4 = bytes[4], Byte5 = bytes[5], Byte6 = bytes[6], Byte7 = bytes[7] };
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte[] ToBytes()
		{
			return new byte[] { Byte0, Byte1, Byte2, Byte3, Byte4, Byte5, Byte6, Byte7 };
		}
	}
}
