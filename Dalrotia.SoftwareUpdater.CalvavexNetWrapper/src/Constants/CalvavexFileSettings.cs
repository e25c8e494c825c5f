namespace Dalrotia.SoftwareUpdater.CalvavexNetWrapper.Constants
{
    /// <summary>
    /// Both getters read the product settings on every access, so a changed path there shows up
    /// here without caching.
    /// </summary>
    public static class CalvavexFileSettings
    {
        /// <summary>
        /// Default path of the destination manifest file
        /// </summary>
        public static string CalvavexManifestFilenameDefault
        {
            get
            {
                return Core.ProductInfo.CalvavexManifestPath;
            }
        }

        /// <summary>
        /// Default path for the destination of the downloaded files
        /// </summary>
        public static string CalvavexManifestDownloadDirectoryDefault
        {
            get
            {
                // Downloads go to the product's folder path, not a folder derived from the
                // manifest file path.
                return Core.ProductInfo.CalvavexFolderPath;
            }
        }
    }
}
