using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Zentato.BData;
using Zentato.BData.LinqToXml;
using Xunit;

namespace Tests.BData
{
    public class BDataTests
    {
        [Fact]
        public void WritesEveryKindOfTokenAndReadsItBack()
        {
            var stream = new MemoryStream();
            var writer = new BDataWriter(stream, null, "name", "value");
            writer.BeginWriteObject(2);
            writer.Write("name");
            writer.Write("value");
            writer.BeginWriteArray();
            writer.Write((byte)200);
            writer.Write(true);
            writer.Write(false);
            writer.Write((short)-1234);
            writer.Write(123456789);
            writer.Write(9876543210L);
            writer.Write(1.5f);
            writer.Write(-2.25d);
            writer.Write((string)null);
            writer.Write("0");
            writer.Write("x");
            writer.Write("ação");
            writer.Write(new string('z', 300));
            writer.EndWrite();

            stream.Position = 0;
            Assert.True(BDataReader.IsBData(stream));
            stream.Position = 0;
            var reader = new BDataReader(stream);
            Assert.Equal(new[] { "name", "value" }, reader.Dictionary);
            Assert.Equal(2, reader.AcceptObject());
            Assert.Equal("name", reader.ReadString());
            Assert.Equal("value", reader.ReadString());
            Assert.Equal(255, reader.AcceptArray());
            Assert.Equal(200, reader.ReadByte());
            Assert.True(reader.ReadBool());
            Assert.False(reader.ReadBool());
            Assert.Equal(-1234, reader.ReadInt16());
            Assert.Equal(123456789, reader.ReadInt32());
            Assert.Equal(9876543210L, reader.ReadInt64());
            Assert.Equal(1.5f, reader.ReadFloat());
            Assert.Equal(-2.25d, reader.ReadDouble());
            Assert.Null(reader.ReadString());
            Assert.Equal("0", reader.ReadString());
            Assert.Equal("x", reader.ReadString());
            Assert.Equal("ação", reader.ReadString());
            Assert.Equal(new string('z', 300), reader.ReadString());
            reader.AcceptEnd();
            Assert.Equal(stream.Length, stream.Position);

            var union = typeof(BDataWriter).Assembly.GetType("Unions.Int64Union");
            var convertido = union.GetMethod("FromBytes").Invoke(null, new object[] { System.BitConverter.GetBytes(9876543210L) });
            Assert.Equal(9876543210L, union.GetField("WholeValue").GetValue(convertido));
        }

        private class OneByteAtATime : MemoryStream
        {
            public OneByteAtATime(byte[] bytes) : base(bytes) { }

            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, System.Math.Min(count, 1));
        }

        [Fact]
        public void AStreamThatGivesFewerBytesThanAskedIsReadWhole()
        {
            var stream = new MemoryStream();
            var writer = new BDataWriter(stream);
            writer.BeginWriteArray();
            writer.Write(123456789);
            writer.Write(-2.25d);
            writer.Write("ação");
            writer.EndWrite();

            var reader = new BDataReader(new OneByteAtATime(stream.ToArray()));
            Assert.Equal(255, reader.AcceptArray());
            Assert.Equal(123456789, reader.ReadInt32());
            Assert.Equal(-2.25d, reader.ReadDouble());
            Assert.Equal("ação", reader.ReadString());
        }

        [Fact]
        public void ElementTextWithMarkupCharactersComesBackAsTheSameXml()
        {
            var document = XDocument.Parse("<r><a>1 &amp; 2 &lt; 3 &gt; \"0\"</a></r>");
            var stream = new MemoryStream();
            new XDocumentSerializer().Serialize(document, stream);
            stream.Position = 0;

            var plain = new PlainXmlDeserializer().Deserialize(stream, Encoding.UTF8);
            Assert.True(XNode.DeepEquals(document.Root, XDocument.Load(plain).Root));
        }

        [Fact]
        public void TellsBDataFromOtherStreams()
        {
            var plain = new MemoryStream(Encoding.UTF8.GetBytes("<a/>"));
            Assert.False(BDataReader.IsBData(plain));
            Assert.False(new BDataReader().IsOldBDataType(new MemoryStream(Encoding.UTF8.GetBytes("<a/>")), null));
            Assert.Throws<System.ArgumentException>(() => new BDataReader(new MemoryStream(Encoding.UTF8.GetBytes("<a/>"))));

            var bdata = new MemoryStream();
            new BDataWriter(bdata).Write(1);
            Assert.True(new BDataReader().IsOldBDataType(new MemoryStream(bdata.ToArray()), Encoding.UTF8));

            var otherVersion = bdata.ToArray();
            otherVersion[5] = 2;
            Assert.False(BDataReader.IsBData(new MemoryStream(otherVersion)));
        }

        [Fact]
        public void EncodesStringsByTheirLengthInBytes()
        {
            Assert.Equal(new[] { (byte)Tokens.Char, (byte)'a' }, Body(w => w.Write("a")));
            Assert.Equal(new[] { (byte)Tokens.ShortString, (byte)0 }, Body(w => w.Write("")));
            Assert.Equal(new[] { (byte)Tokens.ShortString, (byte)2 }, Body(w => w.Write("é")).Take(2));
            Assert.Equal(new[] { (byte)Tokens.ShortString, (byte)254 }, Body(w => w.Write(new string('a', 254))).Take(2));
            Assert.Equal(new[] { (byte)Tokens.String, (byte)255, (byte)0, (byte)0, (byte)0 }, Body(w => w.Write(new string('a', 255))).Take(5));
            Assert.Equal(new[] { (byte)Tokens.Zero }, Body(w => w.Write("0")));
        }

        [Fact]
        public void DictionaryEntriesAreWrittenAsIndexesThatTheReaderResolves()
        {
            var entries = Enumerable.Range(0, 301).Select(i => "k" + i).ToArray();
            var stream = new MemoryStream();
            var writer = new BDataWriter(stream, null, entries);
            var start = stream.Length;
            writer.Write("k7");
            writer.Write("k300");
            Assert.Equal(new[] { (byte)Tokens.ShortEntry, (byte)7, (byte)Tokens.Entry, (byte)44, (byte)1, (byte)0, (byte)0 }, stream.ToArray().Skip((int)start));

            stream.Position = 0;
            var reader = new BDataReader(stream);
            Assert.Equal(301, reader.Dictionary.Length);
            Assert.Equal("k7", reader.ReadString());
            Assert.Equal(Encoding.UTF8.GetBytes("k300"), reader.ReadStringBytes());
        }

        [Fact]
        public void ContainerCountsOf255AndMoreTakeTheLongForm()
        {
            Assert.Equal(new[] { (byte)Tokens.ShortObject, (byte)254 }, Body(w => w.BeginWriteObject(254)));
            Assert.Equal(new[] { (byte)Tokens.Object, (byte)255, (byte)0, (byte)0, (byte)0 }, Body(w => w.BeginWriteObject(255)));
            Assert.Equal(new[] { (byte)Tokens.ShortArray, (byte)255 }, Body(w => w.BeginWriteArray()));
            Assert.Equal(new[] { (byte)Tokens.Array, (byte)0, (byte)1, (byte)0, (byte)0 }, Body(w => w.BeginWriteArray(256)));

            var stream = new MemoryStream();
            var writer = new BDataWriter(stream);
            writer.BeginWriteArray(300);
            writer.Write(1);
            stream.Position = 0;
            var reader = new BDataReader(stream);
            Assert.Equal(300, reader.AcceptArray());
            Assert.Throws<Zentato.BData.Exceptions.InvalidMarkerException>(() => reader.AcceptObject());
        }

        /// <summary>The bytes that one write adds after the header.</summary>
        static byte[] Body(System.Action<BDataWriter> write)
        {
            var stream = new MemoryStream();
            var writer = new BDataWriter(stream);
            var start = (int)stream.Length;
            write(writer);
            return stream.ToArray().Skip(start).ToArray();
        }
    }
}
