/*
 * Converts objects to and from XML text with XmlSerializer, so an accessor can keep a whole object
 * in one string column. Deserialize is an extension on string and reads into the static type T,
 * while Serialize writes the runtime type of its argument.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SYVIRIO.Controllers.DatabaseSchema.Accessors
{
    public static class AccessorUtilities
    {
        public static T Deserialize<T>(this string data)
        {
            var serializer = new XmlSerializer(typeof(T));
            // XmlResolver is set to null, so the reader does not resolve external DTDs or entities
            // that the input refers to.
            using (var sr = new StringReader(data))
            using (var reader = XmlReader.Create(sr, new XmlReaderSettings { XmlResolver = null }))
                return (T)serializer.Deserialize(reader);
        }

        public static string Serialize<T>(T typeToSerialize)
        {
            // GetType is used instead of typeof(T), so a derived object keeps its own members in
            // the XML; a null argument throws NullReferenceException here.
            var serializer = new XmlSerializer(typeToSerialize.GetType());
            using (var xw = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(xw, typeToSerialize);
                return xw.ToString();
            }
        }
    }
}
