namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Who installed a patch and when, as the registry records it.
    /// </summary>
    public sealed class RegistryIndicator
    {
        internal unsafe RegistryIndicator(ST_RegistryIndicator native)
        {
            InstalledBy = PatchScanner.ToString(native.InstalledBy);
            InstallDate = PatchScanner.ToString(native.InstallDate);
        }

        public string InstalledBy { get; }

        public string InstallDate { get; }
    }
}
