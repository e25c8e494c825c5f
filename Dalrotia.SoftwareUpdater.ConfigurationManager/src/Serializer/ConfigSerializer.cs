using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;

namespace Dalrotia.SoftwareUpdater.ConfigurationManager.Serializer
{
    /// <summary>
    /// The shown methods do not share state: each creates its own stream and serializer.
    /// </summary>
    public class ConfigSerializer : IConfigSerializer
    {
        #region Public functions

        /// <summary>
        /// Serializes the specified object to Json using the DataContractJsonSerializer.
        /// </summary>
        /// <typeparam name="T">Object type</typeparam>
        /// <param name="data">Object</param>
        /// <param name="formatted">Formatting flag; the output is not formatted.</param>
        /// <returns>Serialized value</returns>
        public string Serialize<T>(T data, bool formatted)
        {
            using (var ms = new MemoryStream())
            {
                // The serializer is built from the static type T, not from the runtime type of
                // data, so derived types need a KnownType entry.
                var serializer = new DataContractJsonSerializer(typeof(T));
                serializer.WriteObject(ms, data);
                // The formatted flag is never read, so the output is the same whatever it is set
                // to.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>
        /// Deserializes the specified Json using the DataContractJsonSerializer
        /// </summary>
        /// <typeparam name="T">The required type</typeparam>
        /// <param name="json">The json data</param>
        /// <returns>The deserialized object</returns>
        public T Deserialize<T>(string json)
        {
            // The input is encoded as UTF-8, matching the encoding Serialize uses for its output.
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                return (T)serializer.ReadObject(ms);
            }
        }

        #endregion Public functions
    }
}
