namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A patch that must be installed before another one.
    /// </summary>
    public sealed class PrerequisitePatch
    {
        internal unsafe PrerequisitePatch(ST_PrerequisitePatch native)
        {
            PatchName = PatchScanner.ToString(native.PatchName);
            PatchSpecifier = PatchSpecifier.FromNative(native.PatchSpecifier);
        }

        public string PatchName { get; }

        public PatchSpecifier PatchSpecifier { get; }
    }
}
