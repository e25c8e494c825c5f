namespace Dalrotia.SoftwareUpdater.ConfigurationManager.Serializer
{
    /// <summary>
    /// The IConfigSerializer interface for the ConfigurationManager.
    /// </summary>
    public interface IConfigSerializer
    {
        /// <summary>
        /// Serializes the specified object.
        /// </summary>
        /// <typeparam name="T">The object type</typeparam>
        /// <param name="data">The object</param>
        /// <param name="formatted">Serializes the object into a formatted string if true</param>
        /// <returns>Serialized value</returns>
        string Serialize<T>(T data, bool formatted = true);

        /// <summary>
        /// Deserializes the specified string to the required type.
        /// </summary>
        /// <typeparam name="T">The required type</typeparam>
        /// <param name="json">The string</param>
        /// <returns>The deserialized object</returns>
        T Deserialize<T>(string json);
    }
}
