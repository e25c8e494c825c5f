namespace Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Constants
{
    /// <summary>
    /// Sizes are decimal multiples of 1000, not powers of two: 1000 * 1000 is 1,000,000, not
    /// 1,048,576. Each getter builds a new value per read, so nothing here can be changed at run
    /// time.
    /// </summary>
    public static class BufferSize
    {
        /// <summary>
        /// Default buffer size for the Assessment Client
        /// </summary>
        public static int BufferSizeAssessment
        {
            get
            {
                return 1000 * 1000;
            }
        }

        /// <summary>
        /// Default buffer size for the Manifest Client
        /// </summary>
        public static int BufferSizeManifest
        {
            get
            {
                return 100 * 1000;
            }
        }

        /// <summary>
        /// Default buffer size for the Packaging Client
        /// </summary>
        public static int BufferSizePackaging
        {
            get
            {
                // 10 * 1000 * 1000 is 10,000,000, the largest default here, shared with the
                // metadata client.
                return 10 * 1000 * 1000;
            }
        }

        /// <summary>
        /// Default buffer size for the MetaData Client
        /// </summary>
        public static int BufferSizeMetadata
        {
            get
            {
                return 10 * 1000 * 1000;
            }
        }

        /// <summary>
        /// Default buffer size for the CatalogDetails Client
        /// </summary>
        public static int BufferSizeCatalogDetails
        {
            get
            {
                // 3 * 1000 is 3,000, the smallest default, a thousandth of the packaging size.
                return 3 * 1000;
            }
        }
    }
}
