/*
 * Turns a BData-encoded stream back into plain XML bytes, or hands the input back when the reader
 * reports it is not valid BData. Deserialize(string) opens the file and passes it to
 * Deserialize(Stream), which tests validity with a BDataReader and, if it is valid, lets the
 * nested ElementWriter walk the reader recursively. ElementWriter shares one reader and one
 * CommonSequences instance chosen for the reader's encoding. It writes tags, attributes and
 * escaped text through a PowerStream over a new MemoryStream. Either result is rewound to position
 * 0 before it is returned.
 */
using e;
using Zentato.BData.Util;
using System;
using System.Dynamic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Zentato.BData.LinqToXml
{
	public class PlainXmlDeserializer : Deserializer<Stream>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Stream Deserialize(string fileName, Encoding encoding)
		{
			FileInfo fileInfo = new FileInfo(fileName);
			// The buffer size is the file's full length, and FileShare.Read lets other readers
			// open the file while it is being read.
			FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, (int)fileInfo.Length, FileOptions.SequentialScan);
			Stream stream = this.Deserialize(fileStream, encoding);
			// When the input was not valid BData, the same file stream comes back rewound and
			// stays open for the caller. Only when a new stream was built is the file closed here.
			bool flag = !object.ReferenceEquals(stream, fileStream);
			if (flag)
			{
				fileStream.Close();
				fileStream.Dispose();
			}
			return stream;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override Stream Deserialize(Stream input, Encoding enconding)
		{
			BDataReader reader = new BDataReader(input, enconding, false);
			bool flag = !reader.IsValid;
			Stream result;
			if (flag)
			{
				// Rewinding means the caller sees the input from its start, whatever the validity
				// check read.
				input.Seek(0L, SeekOrigin.Begin);
				result = input;
			}
			else
			{
				PlainXmlDeserializer.ElementWriter elementWriter = new PlainXmlDeserializer.ElementWriter(reader);
				Stream stream = elementWriter.BuildStream();
				// Rewinds so the caller reads the XML from its first byte.
				stream.Seek(0L, SeekOrigin.Begin);
				result = stream;
			}
			return result;
		}

		private class ElementWriter
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ElementWriter(BDataReader reader)
			{
				this._reader = reader;
				// Sequences are picked per encoding, so the markup bytes written between raw name
				// and text bytes use the same encoding.
				this._seq = CommonSequences.Get(reader.Encoding);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public Stream BuildStream()
			{
				// The output uses the reader's encoding, so the XML bytes share the input's
				// encoding and match the sequences chosen in the constructor.
				PowerStream powerStream = new PowerStream(new MemoryStream(), this._reader.Encoding);
				this.Build(powerStream);
				return powerStream.OriginalStream;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void Build(IPowerWriteableStream pws)
			{
				// Each element is an object whose count is 0 for an empty element and otherwise
				// non-zero with one content item after the name. The name is kept as raw bytes so
				// it can be reused for the closing tag.
				int count = this._reader.AcceptObject();
				byte[] array = this._reader.ReadStringBytes();
				pws.Write(this._seq.LessThan);
				pws.Write(array);
				bool flag = count == 0;
				if (flag)
				{
					pws.Write(this._seq.SpaceSlashGt);
				}
				else
				{
					// The token is peeked without being consumed, so the content can be read as a
					// keyed object, a child array or plain text.
					Tokens tokens = this._reader.TokenReader.Look();
					bool flag2 = tokens.IsObject();
					if (flag2)
					{
						int num = this._reader.AcceptObject();
						bool flag3 = false;
						for (int i = 0; i < num; i++)
						{
							// Keys are told apart by their first byte only, which is compared with
							// the first bytes of LetterA, LetterC and LetterV.
							byte b = this._reader.ReadCharFirstByte();
							bool flag4 = b == this._seq.LetterA[0];
							if (flag4)
							{
								// Attributes are written straight after the name, before any
								// GreaterThan. They end up inside the start tag only while no C or
								// V entry has been handled yet.
								int num2 = this._reader.AcceptObject();
								for (int j = 0; j < num2; j++)
								{
									this.BuildPlainXmlAttribute(pws);
								}
							}
							else
							{
								bool flag5 = b == this._seq.LetterC[0];
								if (flag5)
								{
									// flag3 records that the start tag was closed with
									// GreaterThan, which decides between a closing tag and
									// SpaceSlashGt below.
									flag3 = true;
									int num3 = this._reader.AcceptArray();
									pws.Write(this._seq.GreaterThan);
									for (int k = 0; k < num3; k++)
									{
										this.Build(pws);
									}
								}
								else
								{
									bool flag6 = b == this._seq.LetterV[0];
									if (!flag6)
									{
										throw new InvalidOperationException(ResourceTable.cd(18));
									}
									flag3 = true;
									pws.Write(this._seq.GreaterThan);
									this.WriteEscapedText(pws, this._reader.ReadStringBytes());
									// After a value, no further entries of this object are read.
									break;
								}
							}
						}
						// When there are only attributes, or no entries at all, the start tag is
						// still open and is ended with SpaceSlashGt instead of a closing tag.
						bool flag7 = !flag3;
						if (flag7)
						{
							pws.Write(this._seq.SpaceSlashGt);
						}
						else
						{
							this.WritePlainXmlBuilderLtSlashGt(pws, array);
						}
					}
					else
					{
						bool flag8 = tokens.IsArray();
						if (flag8)
						{
							// An array directly after the name means child elements with no
							// attributes, and each child is built recursively.
							pws.Write(this._seq.GreaterThan);
							int num4 = this._reader.AcceptArray();
							for (int l = 0; l < num4; l++)
							{
								this.Build(pws);
							}
							this.WritePlainXmlBuilderLtSlashGt(pws, array);
						}
						else
						{
							pws.Write(this._seq.GreaterThan);
							// The element text is escaped in the same way as attribute values.
							this.WriteEscapedText(pws, this._reader.ReadStringBytes());
							this.WritePlainXmlBuilderLtSlashGt(pws, array);
						}
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void BuildPlainXmlAttribute(IPowerWriteableStream pws)
			{
				pws.Write(this._seq.Space);
				pws.Write(this._reader.ReadStringBytes());
				pws.Write(this._seq.EqQuot);
				byte[] array = this._reader.ReadStringBytes();
				int num = 0;
				// If no position is reported, the value is copied whole. Otherwise the loop copies
				// each run between reported positions and writes an escape sequence in place of
				// the reported byte.
				int num2 = this._seq.IndexOfExpectedEscape(array, 0);
				bool flag = num2 == -1;
				if (flag)
				{
					pws.Write(array);
				}
				else
				{
					while (num < array.Length)
					{
						bool flag2 = num2 == -1;
						if (flag2)
						{
							// Example: a 3-byte value with position 1 reported copies byte 0 and
							// then writes the escape for byte 1. When no further position is
							// found, num2 becomes 3 and byte 2 is copied as the tail.
							num2 = array.Length;
						}
						int num3 = num2 - num;
						bool flag3 = num3 > 0;
						if (flag3)
						{
							pws.Write(array, num, num3);
						}
						bool flag4 = num2 < array.Length;
						if (flag4)
						{
							bool flag5 = array[num2] == this._seq.LessThan[0];
							if (flag5)
							{
								pws.Write(this._seq.Ltescape);
							}
							else
							{
								bool flag6 = array[num2] == this._seq.GreaterThan[0];
								if (flag6)
								{
									pws.Write(this._seq.Gtescape);
								}
								else
								{
									bool flag7 = array[num2] == this._seq.Quot[0];
									if (flag7)
									{
										pws.Write(this._seq.Quotescape);
									}
									else
									{
										bool flag8 = array[num2] == this._seq.Ampersand[0];
										if (flag8)
										{
											pws.Write(this._seq.Ampescape);
										}
									}
								}
							}
						}
						// Scanning resumes just after the escaped byte.
						num = num2 + 1;
						num2 = this._seq.IndexOfExpectedEscape(array, num2 + 1);
					}
				}
				pws.Write(this._seq.Quot);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WriteEscapedText(IPowerWriteableStream pws, byte[] array)
			{
				int num = 0;
				// Example: a 5-byte array with position 2 reported copies bytes 0–1, writes the
				// escape for byte 2 and sets num to 3. If nothing more is reported, the tail copy
				// after the loop writes bytes 3–4.
				int num2 = this._seq.IndexOfExpectedEscape(array, 0);
				while (num2 != -1)
				{
					if (num2 > num)
					{
						pws.Write(array, num, num2 - num);
					}
					byte b = array[num2];
					if (b == this._seq.LessThan[0])
					{
						pws.Write(this._seq.Ltescape);
					}
					else if (b == this._seq.GreaterThan[0])
					{
						pws.Write(this._seq.Gtescape);
					}
					else if (b == this._seq.Quot[0])
					{
						pws.Write(this._seq.Quotescape);
					}
					else if (b == this._seq.Ampersand[0])
					{
						pws.Write(this._seq.Ampescape);
					}
					num = num2 + 1;
					num2 = this._seq.IndexOfExpectedEscape(array, num);
				}
				// This copies what follows the last reported position, or the whole array when
				// none was reported. An empty array writes nothing.
				if (array.Length > num)
				{
					pws.Write(array, num, array.Length - num);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void WritePlainXmlBuilderLtSlashGt(IPowerWriteableStream pws, byte[] name)
			{
				// The closing tag is LtSlash, the same name bytes as the start tag, then
				// GreaterThan.
				pws.Write(this._seq.LtSlash);
				pws.Write(name);
				pws.Write(this._seq.GreaterThan);
			}

			/// <summary>
			/// Every recursive Build call shares this reader, and each consumes its part in stream
			/// order, so the calls must follow the data's nesting exactly.
			/// </summary>
			private readonly BDataReader _reader;

			private readonly CommonSequences _seq;
		}
	}
}
