namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// How a secured part's content is compressed, named by the part's compression attribute.
    /// </summary>
    public enum CompressionAlgorithm
    {
        None,

        Deflate,

        GZip,
    }
}
