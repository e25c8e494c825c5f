/*
 * Converts values of T to XML text and back through an in-memory string writer or reader.
 */
using System.IO;
using System.Xml.Serialization;

namespace MELRERO.Core.Lib
{
    /// <summary>
    /// Turns an object into XML and back with the XmlSerializer.
    /// </summary>
    public static class ObjectSerializer<T>
    {
        public static string ToXml(T value)
        {
            using (var writer = new StringWriter())
            {
                // A new XmlSerializer is built on every call, and T must be a type XmlSerializer
                // can handle.
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T FromXml(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                // Malformed XML, or XML whose root element does not match T, makes Deserialize
                // throw InvalidOperationException.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
