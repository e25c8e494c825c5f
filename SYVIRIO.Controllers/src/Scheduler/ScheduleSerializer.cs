/*
 * Converts a Schedule to XML text and back with XmlSerializer, writing to a string and reading
 * from one.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace SYVIRIO.Controllers.Scheduler
{
    /// <summary>
    /// A <see cref="Schedule"/> as the XML text that settings keep it in.
    /// </summary>
    public static class ScheduleSerializer
    {
        public static string Serialize(Schedule schedule)
        {
            using (var writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                new XmlSerializer(typeof(Schedule)).Serialize(writer, schedule);
                // StringWriter's encoding is UTF-16, so the XML declaration in this text names
                // utf-16.
                return writer.ToString();
            }
        }

        public static Schedule Deserialize(string xml)
        {
            // With no XmlResolver, the reader resolves no external entities or DTD references.
            using (var reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { XmlResolver = null }))
            {
                return (Schedule)new XmlSerializer(typeof(Schedule)).Deserialize(reader);
            }
        }
    }
}
