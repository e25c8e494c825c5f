namespace MELRERO.Engines.Catalog
{
    /// <summary>
    /// How a package's installer can be had, as the catalog's downloadMethod attribute numbers it.
    /// </summary>
    public enum DownloadMethod
    {
        Automatic,

        AcceptEula,

        AcquireFromVendor,

        EnterCaptcha,

        Unavailable,

        DownloadOnAccess,

        Express,

        Network,

        Interactive,

        HTTPDownload,

        Download,
    }
}
