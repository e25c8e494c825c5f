using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using MELRERO.Core;

namespace MELRERO.Engines.Envelope
{
    /// <summary>
    /// A class to represent the response object of an engine API to the user.
    /// </summary>
    public sealed class Results : IXmlSerializable
    {
        /// <summary>
        /// ResultEnvelope XML-Schema namespace
        /// </summary>
        public const string Namespace = "http://schemas.vendor.example/2008/10/ResultEnvelope.xsd";

        private Agentless _agentless;
        private ContextUser _contextUser;
        /// <summary>
        /// Written as an XML GUID string; an unset value serializes as the all-zero Guid rather
        /// than being omitted.
        /// </summary>
        private Guid _documentId;
        private Engine _engine;
        private EngineError _error;
        private IXmlSerializable _envelopedResult;
        /// <summary>
        /// Serialized with RoundtripKind, so the text keeps the DateTime's Kind: a Utc value ends
        /// in "Z", a Local one carries its offset, an Unspecified one has neither.
        /// </summary>
        private DateTime _resultTime;

        /// <summary>
        /// [Optional] Agentless element.
        /// </summary>
        public Agentless Agentless
        {
            get => _agentless;
            set => _agentless = value;
        }

        /// <summary>
        /// [Optional] ContextUser element.
        /// </summary>
        public ContextUser ContextUser
        {
            get => _contextUser;
            set => _contextUser = value;
        }

        /// <summary>
        /// Gets or sets the DocumentId element.
        /// </summary>
        public Guid DocumentId
        {
            get => _documentId;
            set => _documentId = value;
        }

        /// <summary>
        /// Gets or sets the Engine element.
        /// </summary>
        public Engine Engine
        {
            get => _engine;
            set => _engine = value;
        }

        /// <summary>
        /// [Optional] The ErrorMessage element.
        /// </summary>
        public EngineError ErrorMessage
        {
            get => _error;
            set => _error = value;
        }

        /// <summary>
        /// Gets or sets the Result element.
        /// </summary>
        public IXmlSerializable Result
        {
            get => _envelopedResult;
            set => _envelopedResult = value;
        }

        /// <summary>
        /// Gets or sets the Results ResultTime attribute.
        /// </summary>
        public DateTime ResultTime
        {
            get => _resultTime;
            set => _resultTime = value;
        }


        /// <summary>
        /// Writes Results to the given XmlWriter
        /// </summary>
        /// <param name="writer">XmlWriter</param>
        public void WriteXml(XmlWriter writer)
        {
            // Checked before anything is written, so a null writer never leaves a partial
            // envelope.
            Argument.NotNull(writer, nameof(writer));

            // Start envelope element.
            writer.WriteStartElement("results", Namespace);

            // Id attribute
            writer.WriteAttributeString("id", XmlConvert.ToString(_documentId));

            // DateTime attribute
            writer.WriteAttributeString("dateTime", XmlConvert.ToString(_resultTime, XmlDateTimeSerializationMode.RoundtripKind));

            // Written unconditionally, so Engine must be set before serializing; a null engine
            // throws here after the start tag and attributes are already written.
            _engine.WriteXml(writer);

            // Optional elements.
            _contextUser?.WriteXml(writer);
            // Optional children are skipped entirely when null, and their order here fixes the
            // element order in the output.
            _agentless?.WriteXml(writer);
            _error?.WriteXml(writer);

            // Mandatory element.
            _envelopedResult.WriteXml(writer);

            // End envelope element.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Results is write-only; deserializing an envelope through this type always throws.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No inline schema is supplied; the envelope's schema is identified only by Namespace.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }
    }
}
