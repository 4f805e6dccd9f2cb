/*
 * Reads and writes a Dictionary as a sequence of item elements, each holding a key element and a
 * value element. The contents of key and value come from delegates the caller supplies or, when
 * those are null, from an XmlSerializer built for KEY or VALUE. WriteXml emits only the items, so
 * the caller writes the enclosing element. ReadXml expects the reader to sit on that enclosing
 * element and consumes it through its end tag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
 
namespace Trident.Xml
{
    public class DictionarySerializer<KEY, VALUE>
    {
        public static void ReadXml(XmlReader reader, out Dictionary<KEY,VALUE> value, 
            Func<XmlReader, KEY> keyDeserialize = null, Func<XmlReader, VALUE> valueDeserialize = null)
        {
            value = new Dictionary<KEY, VALUE>();
            XmlSerializer keySerializer = new XmlSerializer(typeof(KEY));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(VALUE));
 
            // don't set these in the default parameter values.  Bad things happen.
            keyDeserialize = keyDeserialize ?? (r => (KEY)keySerializer.Deserialize(r));
            valueDeserialize = valueDeserialize ?? (r => (VALUE)valueSerializer.Deserialize(r));
            // An empty enclosing element such as <dict/> has no end tag, so the reader is moved
            // past it and an empty dictionary is returned.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty)
                return;
 
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
 
                reader.ReadStartElement("key");                   
                KEY key = keyDeserialize(reader);
                reader.ReadEndElement();
 
                reader.ReadStartElement("value");
                VALUE val = valueDeserialize(reader);
                reader.ReadEndElement();
 
                // A repeated key makes Dictionary.Add throw, so duplicates in the XML are not
                // merged.
                value.Add(key, val);
                reader.ReadEndElement();
                // Skips whitespace between items, so the loop test sees the next item or the
                // enclosing end tag.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }
 
        public static void WriteXml(XmlWriter writer, Dictionary<KEY, VALUE> value, 
            Action<XmlWriter, KEY> keySerialize = null, Action<XmlWriter, VALUE> valueSerialize = null)
        {
            XmlSerializer keySerializer = new XmlSerializer(typeof(KEY));
            XmlSerializer valueSerializer = new XmlSerializer(typeof(VALUE));
            // don't set these in the default parameter values.  Bad things happen.
            keySerialize = keySerialize ?? ((w, key) => { keySerializer.Serialize(w, key); });
            valueSerialize = valueSerialize ?? ((w, val) => { valueSerializer.Serialize(w, val); });
            foreach (KeyValuePair<KEY,VALUE> kvp in value)
            {
                writer.WriteStartElement("item");
 
                writer.WriteStartElement("key");
                keySerialize(writer, kvp.Key);
                writer.WriteEndElement();
 
                writer.WriteStartElement("value");
                valueSerialize(writer, kvp.Value);
                writer.WriteEndElement();
 
                writer.WriteEndElement();
            }
        }
    }
}
