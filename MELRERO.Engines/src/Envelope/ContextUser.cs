using System.Xml;

namespace MELRERO.Engines.Envelope
{
    /// <summary>
    /// The optional ContextUser element: the account the engine ran as.
    /// </summary>
    public sealed class ContextUser
    {
        public string Name { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("contextUser", Results.Namespace);
            writer.WriteAttributeString("name", Name);
            writer.WriteEndElement();
        }
    }
}
