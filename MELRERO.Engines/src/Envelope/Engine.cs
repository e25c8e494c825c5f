using System.Xml;

namespace MELRERO.Engines.Envelope
{
    /// <summary>
    /// The Engine element of a results envelope: which engine, in which version, made the results.
    /// </summary>
    public sealed class Engine
    {
        public string Name { get; set; }

        public string Version { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("engine", Results.Namespace);
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("version", Version);
            writer.WriteEndElement();
        }
    }
}
