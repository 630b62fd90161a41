using System.IO;
using System.Text;
using Zentato.BData;

namespace Zentato.BData.Util
{
    /// <summary>
    /// A stream and the encoding of its strings (PowerStream).
    /// </summary>
    public interface IPowerStream
    {
        Stream OriginalStream { get; }
        Encoding Encoding { get; }
    }

    /// <summary>
    /// Writes markers, bytes and encoded strings (no length prefix) to the stream.
    /// </summary>
    public interface IPowerWriteableStream : IPowerStream
    {
        void Write(Tokens value);
        void Write(byte value);
        void Write(byte[] value);
        void Write(byte[] value, int offset, int count);
        void Write(string value);
    }

    /// <summary>
    /// Reads the payloads that follow the markers.
    /// </summary>
    public interface IPowerReadableStream : IPowerStream
    {
        int UnsafeReadByte();
        byte ReadRawByte();
        short ReadRawInt16();
        int ReadRawInt32();
        long ReadRawInt64();
        float ReadRawFloat();
        double ReadRawDouble();
        string ReadRawChar();
        string ReadRawShortString();
        string ReadRawString();
        byte[] ReadRawCharBytes();
        byte[] ReadRawShortStringBytes();
        byte[] ReadRawStringBytes();
    }
}
