/*
 * Static helpers create XmlReaders that all share one settings recipe, and read attributes by name
 * from the reader's current element. Every required getter goes through GetAttributeAsString,
 * which turns a missing attribute into an XmlException. Every optional getter returns null for a
 * missing attribute. Typed values are converted with XmlConvert, so a present but malformed value
 * still throws from XmlConvert rather than being treated as absent. NewException adds the reader's
 * line and position to a thrown error when the reader can report them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace MELRERO.Core.Xml
{
    /// <summary>
    /// Reads attributes with their XML Schema types and checks the reader's position. A required
    /// attribute that is missing, or an element other than the expected one, throws an <see cref="XmlException"/>.
    /// </summary>
    public static class XmlReaderExtensions
    {
        /// <summary>
        /// A reader that skips comments, whitespace and processing instructions and resolves no
        /// outside entities.
        /// </summary>
        public static XmlReader CreateContentOnly(this TextReader input)
        {
            Argument.NotNull(input, nameof(input));
            // Each call builds a new settings object, so one reader's settings are never shared
            // with another.
            return XmlReader.Create(input, ContentOnlySettings());
        }

        public static XmlReader CreateContentOnly(string inputUri)
        {
            Argument.NotNullOrEmpty(inputUri, nameof(inputUri));
            return XmlReader.Create(inputUri, ContentOnlySettings());
        }

        public static XmlReader CreateContentOnly(this Stream input)
        {
            Argument.NotNull(input, nameof(input));
            return XmlReader.Create(input, ContentOnlySettings());
        }

        public static bool IsOnElement(this XmlReader reader, string localName)
        {
            Argument.NotNull(reader, nameof(reader));
            // Only the local name is compared, so "x:item" matches "item" in any namespace; an
            // EndElement of that name returns false.
            return reader.NodeType == XmlNodeType.Element && reader.LocalName == localName;
        }

        public static void MustBeOnElement(this XmlReader reader, string localName)
        {
            // A null reader is rejected by the Argument.NotNull inside IsOnElement.
            if (!reader.IsOnElement(localName))
                throw NewException(reader, string.Format(CultureInfo.InvariantCulture,
                    "Expected element '{0}' but found {1} '{2}'.", localName, reader.NodeType, reader.LocalName));
        }

        public static string GetAttributeAsString(this XmlReader reader, string name)
        {
            string value = reader.GetOptionalAttributeAsString(name);
            // Only a missing attribute is null; an empty value "" passes here and reaches the
            // typed getters' XmlConvert calls unchanged.
            if (value == null)
                throw NewException(reader, string.Format(CultureInfo.InvariantCulture,
                    "Element '{0}' lacks the attribute '{1}'.", reader.LocalName, name));
            return value;
        }

        public static string GetOptionalAttributeAsString(this XmlReader reader, string name)
        {
            Argument.NotNull(reader, nameof(reader));
            Argument.NotNullOrEmpty(name, nameof(name));
            return reader.GetAttribute(name);
        }

        public static bool GetAttributeAsBoolean(this XmlReader reader, string name)
        {
            // XmlConvert accepts only the XML Schema forms "true", "false", "1" and "0"; for
            // example, "True" throws FormatException.
            return XmlConvert.ToBoolean(reader.GetAttributeAsString(name));
        }

        public static bool? GetOptionalAttributeAsBoolean(this XmlReader reader, string name)
        {
            string value = reader.GetOptionalAttributeAsString(name);
            // A missing attribute gives null, but a present value such as "yes" throws instead of
            // giving null.
            return value == null ? (bool?)null : XmlConvert.ToBoolean(value);
        }

        public static int GetAttributeAsInt32(this XmlReader reader, string name)
        {
            return XmlConvert.ToInt32(reader.GetAttributeAsString(name));
        }

        public static int? GetOptionalAttributeAsInt32(this XmlReader reader, string name)
        {
            string value = reader.GetOptionalAttributeAsString(name);
            return value == null ? (int?)null : XmlConvert.ToInt32(value);
        }

        public static long GetAttributeAsInt64(this XmlReader reader, string name)
        {
            return XmlConvert.ToInt64(reader.GetAttributeAsString(name));
        }

        public static DateTime GetAttributeAsDateTime(this XmlReader reader, string name)
        {
            // RoundtripKind keeps the written zone: a value ending in "Z" gives Kind Utc, and one
            // with no zone gives Unspecified.
            return XmlConvert.ToDateTime(reader.GetAttributeAsString(name), XmlDateTimeSerializationMode.RoundtripKind);
        }

        private static XmlReaderSettings ContentOnlySettings()
        {
            // With DtdProcessing set to Prohibit, any DOCTYPE makes reading throw; a null
            // XmlResolver means no outside resource is fetched.
            return new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true,
                IgnoreProcessingInstructions = true,
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };
        }

        private static XmlException NewException(XmlReader reader, string message)
        {
            // Readers without line info, or with HasLineInfo false, get an exception that carries
            // only the message.
            var lineInfo = reader as IXmlLineInfo;
            return lineInfo != null && lineInfo.HasLineInfo()
                ? new XmlException(message, null, lineInfo.LineNumber, lineInfo.LinePosition)
                : new XmlException(message);
        }
    }
}
