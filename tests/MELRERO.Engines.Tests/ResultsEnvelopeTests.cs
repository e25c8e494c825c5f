/*
 * Writes a Results envelope through an XmlWriter, with a payload implementing IXmlSerializable,
 * and checks the root name, its id and UTC dateTime attributes, and the order of the child
 * elements. The payload can only be written, so its ReadXml throws.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using MELRERO.Engines.Envelope;
using Xunit;

namespace MELRERO.Engines.Tests
{
    public class ResultsEnvelopeTests
    {
        private sealed class Payload : IXmlSerializable
        {
            public XmlSchema GetSchema() => null;
            public void ReadXml(XmlReader reader) => throw new NotSupportedException();
            /// <summary>
            /// Writes one payload element in namespace p with the text 42.
            /// </summary>
            public void WriteXml(XmlWriter writer) => writer.WriteElementString("payload", "p", "42");
        }

        [Fact]
        public void WriteXml_WritesEngineOptionalElementsInOrderAndTheResult()
        {
            var id = Guid.NewGuid();
            // The initializer sets the error before the user, yet contextUser is expected before
            // errorMessage, so the order comes from WriteXml and not from the order of assignment.
            var results = new Results
            {
                DocumentId = id,
                ResultTime = new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc),
                Engine = new Engine { Name = "scan", Version = "1.0" },
                ErrorMessage = new EngineError { Code = 5, Message = "denied" },
                ContextUser = new ContextUser { Name = "user" },
                Result = new Payload(),
            };
            var text = new StringWriter();
            // Disposing the writer flushes it before the text is parsed.
            using (var writer = XmlWriter.Create(text))
                results.WriteXml(writer);

            var root = XElement.Parse(text.ToString());
            XNamespace ns = Results.Namespace;
            Assert.Equal(ns + "results", root.Name);
            Assert.Equal(id.ToString(), (string)root.Attribute("id"));
            // The UTC time is written with a trailing Z.
            Assert.Equal("2026-12-13T10:00:00Z", (string)root.Attribute("dateTime"));
            // Only local names are compared, since the payload element is in its own namespace.
            Assert.Equal(new[] { "engine", "contextUser", "errorMessage", "payload" }, Array.ConvertAll(System.Linq.Enumerable.ToArray(root.Elements()), e => e.Name.LocalName));
        }
    }
}
