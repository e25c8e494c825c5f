namespace MELRERO.Engines
{
    /// <summary>
    /// Defines the content serialization scheme of a message.
    /// </summary>
    public enum SerializationFormat
    {
        /// <summary>
        /// The content is serialized in a binary format.
        /// </summary>
        Binary = 0,

        /// <summary>
        /// The content is serialized as standard XML.
        /// </summary>
        Xml,

        /// <summary>
        /// The content is serialized using a Data Contract Serializer in a compressed binary format.
        /// </summary>
        CompressedDataContractBinary,

        /// <summary>
        /// The content is serialized using XML and then deflated, A.K.A compressed XML.
        /// </summary>
        EncryptedDeflatedXml
    }
}
