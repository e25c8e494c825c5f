/*
 * Copies one service pack that applies to a product out of the engine's record into an immutable
 * object, which ProductResult lists under ApplicableServicePacks. Its identity goes through
 * PatchSpecifier.FromNative.
 */
namespace MELRERO.Engines.Interop.Patch
{
    /// <summary>
    /// A service pack that applies to a product.
    /// </summary>
    public sealed class ReportableServicePack
    {
        internal unsafe ReportableServicePack(ST_ReportableServicePack native)
        {
            PatchSpecifier = PatchSpecifier.FromNative(native.PatchSpecifier);
            ServicePackName = PatchScanner.ToString(native.ServicePackName);
            ServicePackOrdinal = native.ServicePackOrdinal;
        }

        public PatchSpecifier PatchSpecifier { get; }

        public string ServicePackName { get; }

        public int ServicePackOrdinal { get; }
    }
}
