using System.Xml.Linq;
using System.Xml.Serialization;

namespace Dalrotia.SoftwareUpdater.Patch.Entities.Helpers
{
    /// <summary>Reads the engines' XML answers into the result models.</summary>
    public static class SerializationHelper
    {
        public static T Deserialize<T>(XDocument document)
        {
            using (var reader = document.CreateReader())
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
