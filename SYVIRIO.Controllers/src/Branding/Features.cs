namespace SYVIRIO.Branding
{
    /// <summary>
    /// The features that this build of the product offers.
    /// </summary>
    public static class Features
    {
        public const bool AllowLeaLicensing = true;
        public const bool AllowManualActivation = true;
        public const bool AllowTelemetry = true;
        public const bool ShowCustomCatalogDataUrl = true;
    }
}
