/*
 * Reads the BData element layout into a LINQ to XML tree. Deserialize wraps the stream in a
 * BDataReader and hands it to the nested ElementReader, which consumes it strictly in order.
 * Interpret reads one element and BuiderXElementOneParameter fills it from a single content item.
 * InterpretAttributes adds attributes and InterpretElements reads children recursively. The root
 * element becomes the only child of a new XDocument.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using e;

namespace Zentato.BData.LinqToXml
{
	public class XDocumentDeserializer : Deserializer<XDocument>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override XDocument Deserialize(Stream stream, Encoding enconding)
		{
			BDataReader reader = new BDataReader(stream, enconding);
			XDocumentDeserializer.ElementReader elementReader = new XDocumentDeserializer.ElementReader(reader);
			return elementReader.ReadDocument();
		}

		private class ElementReader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ElementReader(BDataReader reader)
			{
				this._reader = reader;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public XDocument ReadDocument()
			{
				XDocument xdocument = new XDocument();
				xdocument.Add(this.Interpret());
				return xdocument;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private XElement Interpret()
			{
				// The count only decides between an empty element and one with a content item; its
				// value beyond zero is not used.
				int capacity = this._reader.AcceptObject();
				XElement xelement = new XElement(this._reader.ReadString());
				bool flag = capacity > 0;
				if (flag)
				{
					this.BuiderXElementOneParameter(xelement);
				}
				return xelement;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void BuiderXElementOneParameter(XElement value)
			{
				// The peeked token picks the shape: a bare string is the text, a bare array holds
				// the children, and anything else is read as a keyed object.
				Tokens tokens = this._reader.TokenReader.Look();
				bool flag = tokens.IsString();
				if (flag)
				{
					value.Value = this._reader.ReadString();
				}
				else
				{
					bool flag2 = tokens.IsArray();
					if (flag2)
					{
						this.InterpretElements(value);
					}
					else
					{
						int num = this._reader.AcceptObject();
						for (int i = 0; i < num; i++)
						{
							string text = this._reader.ReadString();
							// Keys are compared with strings from ResourceTable, and any other key
							// throws.
							if (text == ResourceTable.cd(30))
							{
								this.InterpretAttributes(value);
							}
							else if (text == ResourceTable.cd(36))
							{
								this.InterpretElements(value);
							}
							else if (text == ResourceTable.cd(42))
							{
								// Setting Value replaces any nodes already in the element, so a
								// text key that follows the elements key leaves only the text.
								value.Value = this._reader.ReadString();
							}
							else
							{
								throw new InvalidOperationException(ResourceTable.cd(48));
							}
						}
					}
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void InterpretAttributes(XContainer value)
			{
				int num = this._reader.AcceptObject();
				for (int i = 0; i < num; i++)
				{
					string name = this._reader.ReadString();
					string value2 = this._reader.ReadString();
					// Adding a second attribute with the same name to the element throws
					// InvalidOperationException.
					value.Add(new XAttribute(name, value2));
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void InterpretElements(XContainer value)
			{
				int num = this._reader.AcceptArray();
				for (int i = 0; i < num; i++)
				{
					value.Add(this.Interpret());
				}
			}

			private readonly BDataReader _reader;
		}
	}
}
