/*
 * Reads a token-tagged binary stream. The constructor checks a leading signature string and an
 * Int32 version, then collects any Dictionary-tagged strings. After that, each typed Read or
 * Accept method pulls one token through the shared TokenReader before reading that token's payload
 * from the wrapped stream. A string may arrive inline or as an index into the collected
 * dictionary, which Dictionary decodes lazily with the stream's encoding. With
 * throwInvalidFormatException false, a bad header only clears IsValid, which IsBData reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zentato.BData.Exceptions;
using Zentato.BData.Util;
using System.Runtime.CompilerServices;
using Format;

namespace Zentato.BData
{
    public class BDataReader
    {
        private readonly IPowerReadableStream powerStream;
        private readonly CommonSequences sequences;
        
        /// <summary>
        /// Starts true and is cleared by any failed header check when exceptions are suppressed;
        /// while it is false, rawDictionary is never assigned and stays null.
        /// </summary>
        private readonly bool isValid;
        private readonly TokenReader tokenReader;

        /// <summary>
        /// Decoded copy of rawDictionary, built on the first use of Dictionary and then reused.
        /// </summary>
        private string[] dictionary;
        /// <summary>
        /// Raw bytes of each dictionary entry in stream order; the index carried by a ShortEntry or
        /// Entry token selects an element here.
        /// </summary>
        private readonly byte[][] rawDictionary;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BDataReader() {}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BDataReader(Stream stream, Encoding encoding = null) : this(stream, encoding, true) {}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BDataReader(Stream stream, Encoding encoding, bool throwInvalidFormatException)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // The encoding defaults to UTF-8, and the same encoding later selects the
            // CommonSequences used for the signature check and for Zero tokens.
            powerStream = new PowerStream(stream, encoding ?? Encoding.UTF8);
            tokenReader = new TokenReader(powerStream);
            isValid = true;
            try
            {
                // Look consumes the first byte and caches it as a token. The stream must start
                // with a string token, or the header is rejected.
                if(!TokenReader.Look().IsString()) {
                    if(throwInvalidFormatException) {
                        throw new ArgumentException("Not a BData stream");
                    } else {
                        isValid = false;
                    }
                }
                if(isValid) {
                    // Reads the signature payload straight from the stream, bypassing the
                    // TokenReader, so the string token cached by Look is still pending afterwards.
                    byte[] initials = powerStream.ReadRawShortStringBytes();
                    sequences = CommonSequences.Get(powerStream.Encoding);

                    var predefinedInitials = sequences.Initials;
            
                    // The length test runs first and short-circuits, so the two byte comparisons
                    // only run when both arrays have the same length.
                    if(initials.Length != predefinedInitials.Length || initials[0] != predefinedInitials[0] || initials[1] != predefinedInitials[1]) {
                        if(throwInvalidFormatException) {
                            throw new ArgumentException("Not a BData stream");
                        } else {
                            isValid = false;
                        }
                    }
                    
                    // Drops the string token cached by Look. Without this, the next Read would
                    // return that token again and ReadInt32 would fail on the version.
                    TokenReader.Invalidate();
                }
                if(isValid) {
                    // The version is a full Int32 token, written by BDataWriter right after the
                    // signature.
                    int version = ReadInt32();
                    if(FormatHeader.Version != version) {
                        if(throwInvalidFormatException) {
                            throw new UnrecognizedVersionException();
                        } else {
                            isValid = false;
                        }
                    }
                }

            } catch (UnrecognizedVersionException)
            {
                // A version mismatch is rethrown unchanged rather than wrapped, and it is only
                // thrown when exceptions are enabled.
                throw;
            } catch (Exception ex)
            {
                // Any other header failure lands here, including the ArgumentExceptions thrown
                // above, so callers receive those as the inner exception of this one. With
                // exceptions off, the failure only clears isValid.
                if(throwInvalidFormatException) {
                    throw new ArgumentException("Not a valid BData stream. Try passing `false` for `throwInvalidFormatException` to disable this check.", ex);
                } else {
                    isValid = false;
                }
            }

            if(isValid) {
                // Each entry is a Dictionary token followed by a string. The loop stops at the
                // first other token, which stays cached in the TokenReader for the next Read, so
                // it runs outside the try and any failure here throws regardless of the flag.
                List<byte[]> myRawDictionary = new List<byte[]>();
                while (TokenReader.Look() == Tokens.Dictionary)
                {
                    // TryRead returns the token Look cached without consuming a byte, so the
                    // string read starts at the entry's own string token.
                    TokenReader.TryRead(out Tokens token); // Just ignore this.
                    // An entry encoded as ShortEntry or Entry would index rawDictionary, which is
                    // still null at this point.
                    byte[] rawEntry = ReadStringBytes();
                    myRawDictionary.Add(rawEntry);
                }
                rawDictionary = myRawDictionary.ToArray();
            }
        }

        /// <summary>
        /// Reports whether the first byte of the given stream is a string token. It consumes that
        /// byte and uses none of this reader's state; a null stream or any exception gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsOldBDataType(Stream stream, Encoding encoding)
        {
            try
            {
                var tempStream = stream;
                var tempEncoding = encoding;
                
                if (tempStream == null) {
                    return false;
                }
                
                var tokenReader = new TokenReader(new PowerStream(tempStream, tempEncoding ?? Encoding.UTF8));
                
                if(!tokenReader.Look().IsString()) {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        public bool IsValid
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return isValid; }
        }
        public TokenReader TokenReader
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return tokenReader; }
        }
        public Encoding Encoding
        {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return powerStream.Encoding; }
        }
        
        public string[] Dictionary {
            [MethodImpl(MethodImplOptions.NoInlining)] get {
                // Decodes every raw entry with the stream's encoding once and caches the array; on
                // an invalid reader, rawDictionary is null and Select throws.
                return dictionary ?? (dictionary = RawDictionary.Select((o) => powerStream.Encoding.GetString(o)).ToArray());
            }
        }
        
        public byte[][] RawDictionary {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return rawDictionary; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte ReadByte()
        {
            // Each typed read consumes exactly one token, the cached one if Look ran last. It
            // throws InvalidMarkerException carrying that token when it does not match, and reads
            // the payload only after a match.
            var look = TokenReader.Read();
            if (look.Equals(Tokens.Byte))
            {
                return powerStream.ReadRawByte();
            }
            throw new InvalidMarkerException(look);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ReadBool()
        {
            var look = TokenReader.Read();
            // True and False carry no payload; the token itself is the value.
            if (look.Equals(Tokens.True) || look.Equals(Tokens.False))
            {
                return look.Equals(Tokens.True);
            }
            throw new InvalidMarkerException(look);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ReadInt16()
        {
            var look = TokenReader.Read();
            if (look.Equals(Tokens.Int16))
            {
                return powerStream.ReadRawInt16();
            }
            throw new InvalidMarkerException(look);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double ReadDouble()
        {
            var look = TokenReader.Read();
            if (look.Equals(Tokens.Double))
            {
                return powerStream.ReadRawDouble();
            }
            throw new InvalidMarkerException(look);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ReadInt32()
        {
            var look = TokenReader.Read();
            if (look.Equals(Tokens.Int32))
            {
                return powerStream.ReadRawInt32();
            }
            throw new InvalidMarkerException(look);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public long ReadInt64()
        {
            var look = TokenReader.Read();
            if (look.Equals(Tokens.Int64))
            {
                return powerStream.ReadRawInt64();
            }
            throw new InvalidMarkerException(look);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public float ReadFloat()
        {
            var look = TokenReader.Read();
            if (look.Equals(Tokens.Float))
            {
                return powerStream.ReadRawFloat();
            }
            throw new InvalidMarkerException(look);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ReadString()
        {
            var look = TokenReader.Read();
            // Accepts every string form BDataWriter emits. For example, a ShortEntry token
            // followed by byte 3 returns Dictionary[3], and an index past the dictionary's end
            // throws IndexOutOfRangeException.
            if (look.Equals(Tokens.ShortString))
            {
                return powerStream.ReadRawShortString();
            }
            if (look.Equals(Tokens.ShortEntry))
            {
                int byteData = powerStream.UnsafeReadByte();
                return Dictionary[byteData];
            }
            if (look.Equals(Tokens.Entry))
            {
                int rawInt = powerStream.ReadRawInt32();
                return Dictionary[rawInt];
            }
            // Zero has no payload. BDataWriter uses it for the string "0" when that string is not
            // a dictionary entry.
            if (look.Equals(Tokens.Zero))
            {
                return "0";
            }
            if (look.Equals(Tokens.Char))
            {
                return powerStream.ReadRawChar();
            }
            if (look.Equals(Tokens.String))
            {
                return powerStream.ReadRawString();
            }
            // Null is accepted here even though IsString excludes it, so a string written as null
            // reads back as null.
            if (look.Equals(Tokens.Null))
            {
                return null;
            }
            throw new InvalidMarkerException(look);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte ReadCharFirstByte()
        {
            // Returns only the first encoded byte of a Char or of a dictionary entry. Inline, Zero
            // and Null strings throw InvalidMarkerException, and an empty entry throws
            // IndexOutOfRangeException.
            var look = TokenReader.Read();
            
            if (look.Equals(Tokens.Char))
            {
                return powerStream.ReadRawCharBytes()[0];
            }
            if (look.Equals(Tokens.ShortEntry))
            {
                int byteData = powerStream.UnsafeReadByte();
                return RawDictionary[byteData][0];
            }
            if (look.Equals(Tokens.Entry))
            {
                int rawInt = powerStream.ReadRawInt32();
                return RawDictionary[rawInt][0];
            }
            
            throw new InvalidMarkerException(look);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ReadStringBytes()
        {
            // Mirrors ReadString but returns encoded bytes. Dictionary hits return the stored
            // arrays themselves and Zero returns sequences.Zero, so those arrays are shared with
            // the reader across calls.
            var look = TokenReader.Read();
            
            if (look.Equals(Tokens.ShortString))
            {
                return powerStream.ReadRawShortStringBytes();
            }
            if (look.Equals(Tokens.ShortEntry))
            {
                int byteData = powerStream.UnsafeReadByte();
                return RawDictionary[byteData];
            }
            if (look.Equals(Tokens.Entry))
            {
                int rawInt = powerStream.ReadRawInt32();
                return RawDictionary[rawInt];
            }
            if (look.Equals(Tokens.Zero))
            {
                return sequences.Zero;
            }
            if (look.Equals(Tokens.Char))
            {
                return powerStream.ReadRawCharBytes();
            }
            if (look.Equals(Tokens.String))
            {
                return powerStream.ReadRawStringBytes();
            }
            if (look.Equals(Tokens.Null))
            {
                return null;
            }
            throw new InvalidMarkerException(look);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AcceptObject()
        {
            // Consumes an object header and returns its child count: one byte after ShortObject,
            // four bytes after Object. A ShortObject count of 255 is returned as is, and
            // BeginWriteObject() uses 255 to mean the count is unknown.
            var look = TokenReader.Read();
            if (!look.IsObject())
            {
                throw new InvalidMarkerException(look);
            }
            if (look == Tokens.ShortObject)
            {
                return powerStream.UnsafeReadByte();
            }
            return powerStream.ReadRawInt32();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AcceptEnd()
        {
            // Closes an object or an array; the next token must be End.
            var look = TokenReader.Read();
            if (!look.Equals(Tokens.End))
            {
                throw new InvalidMarkerException(look);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int AcceptArray()
        {
            // Same layout as AcceptObject, for ShortArray and Array tokens, including the 255
            // count written by BeginWriteArray().
            var look = TokenReader.Read();
            if (!look.IsArray())
            {
                throw new InvalidMarkerException(look);
            }
            if (look == Tokens.ShortArray)
            {
                return powerStream.UnsafeReadByte();
            }
            return powerStream.ReadRawInt32();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsBData(Stream stream, Encoding enconding = null)
        {
            // Assume the best when it comes to raising invalid format exceptions.
            var reader = new BDataReader(stream, enconding ?? Encoding.UTF8, false);
            // False after a bad signature, a bad version or any other header error; header bytes
            // are consumed from the stream either way, and a null stream still throws
            // ArgumentNullException.
            return reader.IsValid;
        }
    }
}
