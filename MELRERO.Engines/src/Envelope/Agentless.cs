using System.Xml;

namespace MELRERO.Engines.Envelope
{
    /// <summary>
    /// The optional Agentless element: the machine the engine reached without an agent.
    /// </summary>
    public sealed class Agentless
    {
        public string MachineName { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("agentless", Results.Namespace);
            writer.WriteAttributeString("machineName", MachineName);
            writer.WriteEndElement();
        }
    }
}
