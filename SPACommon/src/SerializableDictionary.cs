/*
 * Generic Dictionary that XmlSerializer can also write and read through IXmlSerializable. Each
 * entry is stored as an item element containing a key element and a value element. Keys and values
 * are serialized with an XmlSerializer for their type. ReadXml adds the entries it reads to
 * whatever the dictionary already holds.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace SPACommon
{
    [Serializable]
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : System.Collections.Generic.Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region Xml save/load
        public SerializableDictionary()
            : base()
        {
        }

        public SerializableDictionary(System.Collections.Generic.Dictionary<TKey, TValue> other)
            : base(other)
        {
        }

        /// <summary>
        /// Lets the binary-serialization support inherited from Dictionary rebuild instances of
        /// this subclass.
        /// </summary>
        protected SerializableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Returning null is what IXmlSerializable expects when no schema is supplied.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            System.Xml.Serialization.XmlSerializer keySerializer = new System.Xml.Serialization.XmlSerializer(typeof(TKey));
            System.Xml.Serialization.XmlSerializer valueSerializer = new System.Xml.Serialization.XmlSerializer(typeof(TValue));

            // A self-closing wrapper element has no end tag, so once Read moves past it there is
            // nothing more to consume.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // Reads item elements until the wrapper's end tag, or until the reader runs out of
            // input.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement && reader.NodeType != System.Xml.XmlNodeType.None)
            {
                reader.ReadStartElement("item");

                reader.ReadStartElement("key");
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement("value");
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // Dictionary.Add throws on a key that is already present, whether it came from a
                // duplicate item or from an entry that existed before the read.
                this.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace so that the loop test sees the next item or the closing tag.
                reader.MoveToContent();

            }

            if (reader.NodeType != System.Xml.XmlNodeType.None)
            {
                reader.ReadEndElement();
            }
        }

        /// <summary>
        /// Writes only the item elements; the enclosing element is written by the caller, such as
        /// XmlSerializer.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            System.Xml.Serialization.XmlSerializer keySerializer = new System.Xml.Serialization.XmlSerializer(typeof(TKey));
            System.Xml.Serialization.XmlSerializer valueSerializer = new System.Xml.Serialization.XmlSerializer(typeof(TValue));

            foreach (TKey key in this.Keys)
            {
                writer.WriteStartElement("item");

                writer.WriteStartElement("key");
                keySerializer.Serialize(writer, key);
                writer.WriteEndElement();

                writer.WriteStartElement("value");
                TValue value = this[key];
                valueSerializer.Serialize(writer, value);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
