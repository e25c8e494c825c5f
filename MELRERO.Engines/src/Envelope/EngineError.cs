using System.Xml;

namespace MELRERO.Engines.Envelope
{
    /// <summary>
    /// The optional ErrorMessage element: an error the engine reports with its results.
    /// </summary>
    public sealed class EngineError
    {
        public int Code { get; set; }

        public string Message { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("errorMessage", Results.Namespace);
            writer.WriteAttributeString("code", XmlConvert.ToString(Code));
            writer.WriteString(Message);
            writer.WriteEndElement();
        }
    }
}
