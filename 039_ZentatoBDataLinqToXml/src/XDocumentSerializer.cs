/*
 * Writes an XDocument in the BData element layout that the deserializers read. The public
 * Serialize gives the BDataWriter every distinct element and attribute local name, then the
 * private Serialize walks the tree from the root. For each element it writes an empty object, a
 * name with bare text, a name with a bare child array, or a name with a keyed object holding
 * attributes, text and children in that order. WriteElements recurses back into Serialize. Convert
 * loads an XML file and writes its serialized form to another path.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using e;

namespace Zentato.BData.LinqToXml
{
	public class XDocumentSerializer
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Serialize(XDocument document, Stream stream)
		{
			// Element and attribute local names are merged into one distinct array and passed to
			// the writer before any element is written.
			string[] values = document.Descendants().Select((XElement e) => e.Name.LocalName).Union(document.Descendants().SelectMany((XElement e) => from a in e.Attributes()
			select a.Name.LocalName)).Distinct<string>().ToArray<string>();
			BDataWriter bdataWriter = new BDataWriter(stream, Encoding.UTF8, values);
			this.Serialize(document.Root, bdataWriter);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void Convert(string from, string to)
		{
			try
			{
				// Loading happens before the target is created, so malformed XML (whose
				// XmlException is caught) creates no output file. FileMode.Create truncates an
				// existing target.
				XDocument document = XDocument.Load(from);
				FileStream fileStream = new FileStream(to, FileMode.Create);
				new XDocumentSerializer().Serialize(document, fileStream);
				fileStream.Close();
			}
			catch (XmlException)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Serialize(XElement value, BDataWriter writer)
		{
			// flag marks a text-only leaf, whose text is written bare after the name. flag2 marks
			// children without attributes, which are written as a bare array.
			bool flag = !value.HasAttributes && !value.HasElements && !string.IsNullOrEmpty(value.Value);
			bool flag2 = value.HasElements && !value.HasAttributes;
			bool flag3 = flag || value.HasAttributes || value.HasElements || (!value.HasElements && !string.IsNullOrEmpty(value.Value));
			// The outer count is 1 when any content follows. It is 0 only for an element with no
			// attributes, no children and empty text, which matches the deserializers'
			// empty-element check.
			writer.BeginWriteObject(flag3 ? 1 : 0);
			writer.Write(value.Name.ToString());
			bool flag4 = flag;
			if (flag4)
			{
				writer.Write(value.Value);
			}
			else
			{
				bool flag5 = flag2;
				if (flag5)
				{
					this.WriteElements(value, writer, false);
				}
				else
				{
					bool flag6 = value.HasAttributes || value.HasElements || (!value.HasElements && !string.IsNullOrEmpty(value.Value));
					if (flag6)
					{
						// Example: for <a x="1">t</a>, HasAttributes counts 1, no children counts
						// 0 and non-empty text counts 1, so capacity is 2. The attributes entry
						// and then the text entry are written.
						int capacity = (value.HasAttributes ? 1 : 0) + (value.HasElements ? 1 : 0) + ((!value.HasElements && !string.IsNullOrEmpty(value.Value)) ? 1 : 0);
						writer.BeginWriteObject(capacity);
						XDocumentSerializer.WriteAttributes(value, writer, true);
						this.WriteValue(value, writer);
						this.WriteElements(value, writer, true);
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteValue(XElement value, BDataWriter writer)
		{
			// Text is written only when there are no child elements, so text mixed in between
			// children is not written.
			bool flag = value.HasElements || string.IsNullOrEmpty(value.Value);
			if (!flag)
			{
				writer.Write(ResourceTable.cd(0));
				writer.Write(value.Value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void WriteAttributes(XElement value, BDataWriter writer, bool writeToken = true)
		{
			bool flag = !value.HasAttributes;
			if (!flag)
			{
				XAttribute[] array = value.Attributes().ToArray<XAttribute>();
				bool flag2 = writeToken;
				if (flag2)
				{
					writer.Write(ResourceTable.cd(6));
				}
				// The object count is the number of attributes, each written as a name followed by
				// its value.
				writer.BeginWriteObject(array.Count<XAttribute>());
				foreach (XAttribute xattribute in array)
				{
					writer.Write(xattribute.Name.ToString());
					writer.Write(xattribute.Value);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteElements(XContainer value, BDataWriter writer, bool writeToken = true)
		{
			// Only child elements are kept; text, comments and other node kinds are left out, and
			// no array is written when none remain.
			XElement[] array = value.Nodes().Where((XNode node) => !(node is XText)).OfType<XElement>().ToArray<XElement>();
			bool flag = !array.Any<XElement>();
			if (!flag)
			{
				bool flag2 = writeToken;
				if (flag2)
				{
					writer.Write(ResourceTable.cd(12));
				}
				writer.BeginWriteArray(array.Length);
				foreach (XElement value2 in array)
				{
					this.Serialize(value2, writer);
				}
			}
		}
	}
}
