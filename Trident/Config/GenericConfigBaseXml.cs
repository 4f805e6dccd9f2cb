/*
 * Writes the settings as XML and reads such XML back through SetValues. The output starts with a
 * version element, followed by one element per setting named after its key. Settings marked
 * HiddenFromXML are left out. EncodeArray writes arrays as a bracketed list of quoted strings, and
 * DecodeArray splits such text back into a string array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Collections;
using Trident.Streams;
using Trident.Threading;

namespace Trident.Config
{
	public partial class GenericConfigBase : EncodeDecodeBase, INotifyPropertyChanged, IXmlSerializable, Streamable
	{
		#region IXmlSerializable Members
		protected static readonly int XmlVersion = 1;

		public XmlSchema GetSchema()
		{
			return null;
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			writer.WriteStartElement("version");
			writer.WriteString(XmlVersion.ToString());
			writer.WriteEndElement();

			using (ReadLock rl = new ReadLock(rwDataLock))
			{
				foreach (var kvp in preferences)
				{
					if (kvp.Value.Privacy != Privacies.HiddenFromXML)
					{
						writer.WriteStartElement(kvp.Key);
						// versionAdded is written only above 1, so an element without it reads as
						// version 1.
						if (kvp.Value.Version > 1)
						{
							writer.WriteAttributeString("versionAdded", kvp.Value.Version.ToString());
						}
						WriteXmlSetting(writer, kvp.Key, kvp.Value.Value);
						writer.WriteEndElement();
					}
				}
			}
		}

		protected virtual void WriteXmlSetting(XmlWriter writer, string key, object value)
		{
			writer.WriteString(ConvertToString(key, value));
		}

		public virtual void ReadXml(XmlReader reader)
		{
			// Captured before the wrapper element is consumed, since IsEmptyElement afterwards
			// describes the next node.
			bool wasEmpty = reader.IsEmptyElement;

			bool deserialize = false;
			if (reader.Name == "GenericConfigBase")
			{
				reader.Read();
				deserialize = true;
			}

			if (wasEmpty)
				return;

			int currentVersion = 0;

			if (reader.Name == "version")
			{
				reader.ReadStartElement("version");
				var verStr = reader.ReadString();
				currentVersion = Int32.Parse(verStr);
				reader.ReadEndElement();
				reader.MoveToContent();
			}

			Dictionary<string, string> newArgs = new Dictionary<string, string>();
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				var key = reader.Name;
				string value = string.Empty;

				int version = 1;
				// versionAdded is only read when the file's version element is at least 2, and an
				// element whose version exceeds XmlVersion is skipped entirely.
				if (currentVersion >= 2)
				{
					string versionAdded = reader.GetAttribute("versionAdded");
					if (versionAdded != null)
					{
						version = Int32.Parse(reader.GetAttribute("versionAdded"));
					}
				}

				if (version > XmlVersion)
				{
					reader.Skip();
					continue;
				}

				bool empty = reader.IsEmptyElement;
				reader.ReadStartElement(key);
				if (!empty)
				{
					value = ReadXmlSetting(key, reader);
					reader.ReadEndElement();
				}
				else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == key)
				{
					reader.ReadEndElement();
				}
				// An empty element adds no entry, so SetValues keeps the stored value rather than
				// clearing it.
				if (value != string.Empty)
					newArgs[key] = value;

				reader.MoveToContent();
			}
			if (deserialize)
				reader.ReadEndElement();

			SetValues(newArgs);
		}

		protected virtual string ReadXmlSetting(string key, XmlReader reader)
		{
			return reader.ReadString();
		}

		protected virtual string EncodeArray(IEnumerable ar)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			// first actually records whether any element was written; only then is the trailing
			// comma removed, and an empty array gives [].
			bool first = false;
			foreach (object o in ar)
			{
				first = true;
				sb.Append('"');
				sb.Append(o.ToString());
				sb.Append('"');
				sb.Append(",");
			}
			if (first)
			{
				sb.Remove(sb.Length - 1, 1);
			}
			sb.Append("]");
			return sb.ToString();
		}

		protected virtual string[] DecodeArray(string input)
		{
			StringBuilder sb = new StringBuilder();
			String[] output = null;
			// Count the quotes:
			int n = 0;
			foreach (char c in input)
			{
				if (c == '\"')
				{
					n++;
				}
			}
			// Each element takes two quotes, so n / 2 slots are allocated; ["a","b"] has four
			// quotes and yields two strings, a and b.
			output = new String[n / 2];
			n = 0;
			bool inString = false;
			for (int i = 0; i < input.Length; i++)
			{
				switch (input[i])
				{
					// Commas and brackets are skipped even inside quotes, so ["a,b"] yields ab;
					// other characters between a closing quote and the next opening quote are kept
					// and start the next element.
					case ',':
					case '[':
					case ']':
						continue;
					case '"':
						if (inString == false)
						{
							inString = true;
							continue;
						}
						else
						{
							output[n++] = sb.ToString();
							sb.Clear();
							inString = false;
							continue;
						}
					// A backslash is appended like any other character.
					case '\\':
						break;
				}
				sb.Append(input[i]);
			}
			return output;
		}
		#endregion
	}
}
