/*
 * Wraps a Stream and a text Encoding to write tokens, bytes and strings, and to read fixed-size
 * numbers and counted strings. Numeric reads fill a small buffer through TryRead, which loops
 * until every byte arrives, then hand the bytes in stream order to DoubleBytes or the union types.
 * String reads take their length from a one-byte or four-byte prefix, or from the caller, then
 * fetch that many bytes through ReadCountedBytes and decode them with the encoding. The class
 * keeps no state beyond the stream and encoding, so values must be read back in the order they
 * were written. A short read throws IrregularEndOfStreamException, except in TryRead and
 * UnsafeReadByte, which report end of stream through their return values.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using Zentato.BData.Exceptions;
using ByteLayout;
using Layouts.Float;
using Layouts.Int;
using Layouts.Short;
using Unions;

namespace Zentato.BData.Util
{
    public class PowerStream : IPowerWriteableStream, IPowerStream, IPowerReadableStream
    {
        private readonly Stream baseStream;
        private readonly Encoding textEncoding;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PowerStream(Stream originalStream, Encoding encoding)
        {
            // Both arguments are required; if either is null, an ArgumentNullException is thrown
            // and no instance is produced.
            if (originalStream == null)
            {
                throw new ArgumentNullException("originalStream");
            }

            baseStream = originalStream;

            if (encoding == null)
            {
                throw new ArgumentNullException("encoding");
            }

            textEncoding = encoding;
        }

        public Stream OriginalStream
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return baseStream; }
        }

        public Encoding Encoding
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return textEncoding; }
        }

        #region Write

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(Tokens value)
        {
            // The token's numeric value is written as exactly one byte.
            baseStream.WriteByte((byte)value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(byte value)
        {
            baseStream.WriteByte(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(byte[] value)
        {
            // A null array fails on value.Length before anything is written to the stream.
            baseStream.Write(value, 0, value.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(byte[] value, int offset, int count)
        {
            baseStream.Write(value, offset, count);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(string value)
        {
            // Only the encoded bytes are written, with no length prefix, so a reader using
            // ReadRawShortString or ReadRawString() needs the count written separately first, as a
            // byte or a four-byte Int32.
            Write(this.Encoding.GetBytes(value));
        }

        #endregion

        #region Read

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte ReadRawByte()
        {
            // UnsafeReadByte gives -1 at end of stream and otherwise 0 to 255, so any non-negative
            // result fits a byte.
            var b = UnsafeReadByte();

            if (b > -1)
            {
                return (byte)b;
            }

            throw new IrregularEndOfStreamException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryRead(out byte result)
        {
            // Unlike ReadRawByte, end of stream does not throw here: it returns false and sets
            // result to 0.
            var value = baseStream.ReadByte();

            if (value != -1)
            {
                result = (byte)value;
                return true;
            }

            result = 0;
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int UnsafeReadByte()
        {
            // Stream.ReadByte is passed through unchanged, so the caller must check for -1.
            return baseStream.ReadByte();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ReadRawInt16()
        {
            // Two bytes are read, and the first one from the stream becomes Byte0 of
            // ShortByteUnion.
            var buffer = new byte[sizeof(short)];
            if (!TryRead(buffer, buffer.Length))
            {
                throw new IrregularEndOfStreamException();
            }

            ShortByteUnion result = new ShortByteUnion
            {
                Byte0 = buffer[0],
                Byte1 = buffer[1]
            };
            return result.ShortValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool TryRead(byte[] output, int count)
        {
            // Returns true only when exactly count bytes arrive, across as many Read calls as needed.
            var total = 0;
            // A count of zero returns true at once without touching the stream.
            while (total < count)
            {
                // Read may return fewer bytes than asked for, so each call fills the buffer from
                // offset total. For example, a count of 8 served as 5 and then 3 ends with total
                // 8.
                var read = OriginalStream.Read(output, total, count - total);
                // Zero means end of stream; output then holds only the bytes read so far, and the
                // caller treats the result as a failure.
                if (read <= 0)
                {
                    return false;
                }

                total += read;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ReadRawDouble()
        {
            // sizeof(ulong) is 8, the size of a double, which is exactly the number of bytes
            // DoubleBytes.FromBytes takes.
            var buffer = new byte[sizeof(ulong)];
            if (!TryRead(buffer, buffer.Length))
            {
                throw new IrregularEndOfStreamException();
            }

            // The first stream byte lands in Byte0, so the double is assembled in the host's byte
            // order: on a little-endian machine the stream must carry the least significant byte
            // first.
            DoubleBytes result = DoubleBytes.FromBytes(buffer);
            return result.Value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ReadRawInt32()
        {
            var buffer = new byte[sizeof(int)];
            if (!TryRead(buffer, buffer.Length))
            {
                throw new IrregularEndOfStreamException();
            }

            // Bytes are given to IntByteUnion in stream order, the first byte to Byte0.
            IntByteUnion result = new IntByteUnion
            {
                Byte0 = buffer[0],
                Byte1 = buffer[1],
                Byte2 = buffer[2],
                Byte3 = buffer[3]
            };
            return result.IntValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public long ReadRawInt64()
        {
            var buffer = new byte[sizeof(long)];
            if (!TryRead(buffer, buffer.Length))
            {
                throw new IrregularEndOfStreamException();
            }

            Int64Union result = new Int64Union
            {
                Byte0 = buffer[0],
                Byte1 = buffer[1],
                Byte2 = buffer[2],
                Byte3 = buffer[3],
                Byte4 = buffer[4],
                Byte5 = buffer[5],
                Byte6 = buffer[6],
                Byte7 = buffer[7]
            };
            return result.WholeValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public float ReadRawFloat()
        {
            var buffer = new byte[sizeof(float)];
            if (!TryRead(buffer, buffer.Length))
            {
                throw new IrregularEndOfStreamException();
            }

            FloatByteUnion result = new FloatByteUnion
            {
                Byte0 = buffer[0],
                Byte1 = buffer[1],
                Byte2 = buffer[2],
                Byte3 = buffer[3]
            };
            return result.FloatValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadRawChar()
        {
            // Exactly one byte is read and decoded with the stream's encoding.
            return ReadRawString(1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadRawShortString()
        {
            // The length prefix is one unsigned byte, so strings read this way hold from 0 to 255
            // encoded bytes.
            return ReadRawString(ReadRawByte());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadRawString()
        {
            // The prefix is a four-byte Int32 read as above; a negative value makes
            // ReadCountedBytes throw ArgumentOutOfRangeException.
            return ReadRawString(ReadRawInt32());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadRawString(int byteCount)
        {
            return this.Encoding.GetString(ReadCountedBytes(byteCount));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ReadRawCharBytes()
        {
            // The byte variants follow the same length rules as the string readers but return the
            // raw bytes without decoding them.
            return ReadRawStringBytes(1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ReadRawShortStringBytes()
        {
            return ReadRawStringBytes(ReadRawByte());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ReadRawStringBytes()
        {
            return ReadRawStringBytes(ReadRawInt32());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ReadRawStringBytes(int byteCount)
        {
            return ReadCountedBytes(byteCount);
        }

        private byte[] ReadCountedBytes(int byteCount)
        {
            // Counts up to 81920 are read into one buffer of exactly that size. Larger counts grow
            // a MemoryStream chunk by chunk, so a huge prefix on a truncated stream fails at end
            // of stream instead of first allocating the whole count.
            const int chunkSize = 81920;

            if (byteCount < 0)
            {
                throw new ArgumentOutOfRangeException("byteCount");
            }

            if (byteCount <= chunkSize)
            {
                var buffer = new byte[byteCount];

                if (TryRead(buffer, byteCount))
                {
                    return buffer;
                }

                throw new IrregularEndOfStreamException();
            }

            using (var collected = new MemoryStream())
            {
                var chunk = new byte[chunkSize];
                var remaining = byteCount;

                while (remaining > 0)
                {
                    // Each Read asks for no more than what remains. For example, 100000 bytes take
                    // a full 81920 chunk and then 18080, with more calls if Read returns less.
                    var read = baseStream.Read(chunk, 0, Math.Min(chunk.Length, remaining));

                    if (read <= 0)
                    {
                        // The bytes collected so far are discarded along with the MemoryStream.
                        throw new IrregularEndOfStreamException();
                    }

                    collected.Write(chunk, 0, read);
                    remaining -= read;
                }

                // The array returned holds exactly byteCount bytes, because remaining only reaches
                // zero once that many have been written.
                return collected.ToArray();
            }
        }

        #endregion
    }
}
