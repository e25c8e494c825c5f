namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// Represents the source of a Patch Database entry.
    /// </summary>
    public enum PatchType
    {
        /// <summary>
        /// In case the patch type category cannot be determined.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// A normal security patch (e.g. Windows Critical Updates).
        /// </summary>
        SecurityPatches = 1,
        /// <summary>
        /// A software distribution.
        /// </summary>
        SoftwareDistribution = 2,
        /// <summary>
        /// An added security feature or enhancement (e.g. antivirus definitions).
        /// </summary>
        SecurityTools = 4,
        /// <summary>
        /// A non-security change (e.g. drivers, graphics adapters and other peripheral updates).
        /// </summary>
        NonSecurityPatches = 8,
        /// <summary>
        /// A custom action.
        /// </summary>
        CustomActions = 32,

        Security = SecurityPatches,

        NonSecurity = NonSecurityPatches
    }
}
