/*
 * Writes the token-tagged binary format that BDataReader reads. The constructor emits the
 * signature, the version and the dictionary entries, and each Write overload then emits one token
 * followed by its payload. A string takes the shortest form that fits, from a one-byte dictionary
 * index up to a four-byte length prefix. Objects and arrays open with a child count and close with
 * EndWrite. Callers must keep the nesting right, since the code here does not check that Begin and
 * EndWrite calls pair up or that the declared count matches the children written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zentato.BData.Util;
using System.Runtime.CompilerServices;
using Format;
using Layouts.Float;
using Layouts.Int;
using Layouts.Short;
using Unions;
using ByteLayout;

namespace Zentato.BData
{
    public class BDataWriter
    {
        /// <summary>
        /// Dictionary entries in the order they were written; a string's index in this list is the
        /// value its ShortEntry or Entry token carries.
        /// </summary>
        private readonly List<string> dictionary;
        private readonly IPowerWriteableStream powerStream;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BDataWriter(Stream stream, Encoding encoding = null, params string[] dictionaryEntries)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            powerStream = new PowerStream(stream, encoding ?? Encoding.UTF8);
            
            // Write initials and version
            Write(FormatHeader.Signature);
            // The version goes out as an Int32 token, which BDataReader.ReadInt32 expects right
            // after the signature.
            Write(FormatHeader.Version);

            // Write the dictionary
            foreach (string item in dictionaryEntries)
            {
                // Each entry is a Dictionary token followed by the entry as a normal string.
                // Because dictionary is still null here, Write encodes the entry inline rather
                // than as a reference to itself.
                powerStream.Write(Tokens.Dictionary);
                Write(item);
            }
            // Assigned only after the signature and entries are written. Assigning it earlier
            // would turn each entry into an index the reader cannot resolve while it is still
            // building its dictionary.
            dictionary = dictionaryEntries.ToList();
        }

        public Stream Stream
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return powerStream.OriginalStream; }
        }

        public Encoding Encoding
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return powerStream.Encoding; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(byte data)
        {
            // Every scalar write is a type token followed by the raw value, and the matching Read
            // method on BDataReader checks for the same token.
            powerStream.Write(Tokens.Byte);
            powerStream.Write(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(bool data)
        {
            // Booleans need no payload; the token encodes the value.
            powerStream.Write(data ? Tokens.True : Tokens.False);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(short data)
        {
            powerStream.Write(Tokens.Int16);
            ShortByteUnion conversor = new ShortByteUnion {ShortValue = data};
            powerStream.Write(conversor.Byte0);
            powerStream.Write(conversor.Byte1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(int data)
        {
            powerStream.Write(Tokens.Int32);
            IntByteUnion conversor = new IntByteUnion {IntValue = data};
            powerStream.Write(conversor.Byte0);
            powerStream.Write(conversor.Byte1);
            powerStream.Write(conversor.Byte2);
            powerStream.Write(conversor.Byte3);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(long data)
        {
            powerStream.Write(Tokens.Int64);
            // The Int64Union overlay yields the eight bytes in memory order, so the written byte
            // order is the machine's. For example, 1 on a little-endian machine becomes 01 00 00
            // 00 00 00 00 00.
            Int64Union conversor = new Int64Union {WholeValue = data};
            powerStream.Write(conversor.Byte0);
            powerStream.Write(conversor.Byte1);
            powerStream.Write(conversor.Byte2);
            powerStream.Write(conversor.Byte3);
            powerStream.Write(conversor.Byte4);
            powerStream.Write(conversor.Byte5);
            powerStream.Write(conversor.Byte6);
            powerStream.Write(conversor.Byte7);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(float data)
        {
            powerStream.Write(Tokens.Float);
            FloatByteUnion conversor = new FloatByteUnion {FloatValue = data};
            powerStream.Write(conversor.Byte0);
            powerStream.Write(conversor.Byte1);
            powerStream.Write(conversor.Byte2);
            powerStream.Write(conversor.Byte3);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(double data)
        {
            powerStream.Write(Tokens.Double);
            DoubleBytes conversor = new DoubleBytes {Value = data};
            powerStream.Write(conversor.ToBytes());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Write(string data)
        {
            // A null string is a lone Null token, which ReadString turns back into null.
            if (data == null)
            {
                powerStream.Write(Tokens.Null);
                return;
            }
            
            // For duplicate entries the first match wins. While the constructor runs, dictionary
            // is null, so the lookup yields -1.
            int entry = (dictionary?.IndexOf(data) ?? -1);
            if (entry > -1)
            {
                // Indexes 0 to 255 fit in the single byte after ShortEntry; 256 and above use
                // Entry with a four-byte index.
                if (entry <= 255)
                {
                    powerStream.Write(Tokens.ShortEntry);
                    powerStream.Write((byte) entry);
                }
                else
                {
                    powerStream.Write(Tokens.Entry);
                    IntByteUnion conversor = new IntByteUnion {IntValue = entry};
                    powerStream.Write(conversor.Byte0);
                    powerStream.Write(conversor.Byte1);
                    powerStream.Write(conversor.Byte2);
                    powerStream.Write(conversor.Byte3);
                }
                return;
            }
            // "0" becomes a lone Zero token, but only when it is not a dictionary entry, because
            // the lookup above runs first.
            if (data == "0")
            {
                powerStream.Write(Tokens.Zero);
                return;
            }
            
            byte[] enc = Encoding.GetBytes(data);
            
            // Length is measured in encoded bytes, not characters. One byte gives Char with no
            // length prefix. Zero bytes or 2 to 254 bytes give ShortString plus a one-byte length;
            // for example, "abc" in UTF-8 is ShortString, 3, then the bytes. 255 bytes or more
            // give String plus a four-byte length.
            if (enc.Length == 1)
            {
                powerStream.Write(Tokens.Char);
            }
            else if (enc.Length < 255)
            {
                powerStream.Write(Tokens.ShortString);
                powerStream.Write((byte) enc.Length);
            }
            else
            {
                IntByteUnion conversor = new IntByteUnion {IntValue = enc.Length};
                powerStream.Write(Tokens.String);
                powerStream.Write(conversor.Byte0);
                powerStream.Write(conversor.Byte1);
                powerStream.Write(conversor.Byte2);
                powerStream.Write(conversor.Byte3);
            }
            // The encoded bytes follow whichever header was chosen above.
            powerStream.Write(enc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeginWriteObject()
        {
            // UNKNOWN LENGTH
            powerStream.Write(Tokens.ShortObject);
            // 255 marks an unknown child count, which is why BeginWriteObject(int) sends a count
            // of exactly 255 through the long Object form.
            powerStream.Write((byte)255);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeginWriteObject(int childCount)
        {
            // Counts 0 to 254 fit the one-byte ShortObject form. For example, 254 is written as
            // ShortObject, 254, while 255 becomes Object followed by four bytes, keeping the short
            // 255 free for the unknown-length marker.
            if (childCount < 255)
            {
                powerStream.Write(Tokens.ShortObject);
                powerStream.Write((byte)childCount);
            }
            else
            {
                powerStream.Write(Tokens.Object);
                IntByteUnion conversor = new IntByteUnion {IntValue = childCount};
                powerStream.Write(conversor.Byte0);
                powerStream.Write(conversor.Byte1);
                powerStream.Write(conversor.Byte2);
                powerStream.Write(conversor.Byte3);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeginWriteArray()
        {
            // UNKNOWN LENGTH
            powerStream.Write(Tokens.ShortArray);
            // Same unknown-length marker as BeginWriteObject().
            powerStream.Write((byte)255);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeginWriteArray(int childCount)
        {
            // Array counts split the same way as object counts: below 255 they take the short
            // form, otherwise Array with four bytes.
            if (childCount < 255)
            {
                powerStream.Write(Tokens.ShortArray);
                powerStream.Write((byte)childCount);
            }
            else
            {
                powerStream.Write(Tokens.Array);
                IntByteUnion conversor = new IntByteUnion {IntValue = childCount};
                powerStream.Write(conversor.Byte0);
                powerStream.Write(conversor.Byte1);
                powerStream.Write(conversor.Byte2);
                powerStream.Write(conversor.Byte3);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EndWrite()
        {
            // Closes the innermost open object or array; AcceptEnd on the reader expects this
            // token.
            powerStream.Write(Tokens.End);
        }
    }
}
