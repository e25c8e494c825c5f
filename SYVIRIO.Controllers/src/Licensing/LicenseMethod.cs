namespace SYVIRIO.Controllers.Licensing
{
    /// <summary>
    /// The license type.
    /// </summary>
    public enum LicenseMethod
    {
        /// <summary>
        /// Unlicensed is the default value.
        /// </summary>
        Unlicensed,
        Calvavex,
        Lea,
        None = Unlicensed,
        ST = Calvavex,
        LEA = Lea
    }
}
