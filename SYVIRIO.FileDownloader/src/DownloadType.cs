namespace SYVIRIO.FileDownloader
{
    /// <summary>What one download job fetches.</summary>
    public enum DownloadType
    {
        /// <summary>The catalog manifest and the files it lists.</summary>
        ManifestFiles,

        /// <summary>The vendor packages named in an updates XML file.</summary>
        VendorUpdates,
    }
}
